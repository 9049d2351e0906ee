#!/usr/bin/env bash
# Starts the GeekCore site on http://127.0.0.1:${PORT:-8080}/ in the background: PostgreSQL with the
# geekcore database (created and loaded when missing), the captcha stand-in, a build of the site, and
# fastcgi-mono-server4 behind nginx for 002's web root. Mail is written as .eml files to .run/mail.
# `./serve.sh stop ${PORT:-8080}` stops the web server.
set -eu
cd "$(dirname "$0")"
port=${PORT:-8080}
./db.sh
# CAPTCHA: the reCAPTCHA stand-in starts here (see stubs/ReCaptcha).
dotnet build 002_SoldatoNemesisEventsWebCore/Soldato.Nemesis.Events.WebCore.csproj -nologo -v q
mkdir -p .run/mail
./serve.sh 002_SoldatoNemesisEventsWebCore/src "$port"
echo "GeekCore: http://127.0.0.1:$port/"
echo "Mail (one .eml file per message): $PWD/.run/mail"
