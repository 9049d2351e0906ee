#!/usr/bin/env bash
# Starts the GeekCore site on http://127.0.0.1:${PORT:-8080}/ in the background: PostgreSQL with the
# geekcore database (created and loaded when missing), a build of the site, the captcha stand-in, and
# fastcgi-mono-server4 behind nginx for the web root Soldato.Nemesis.Events.WebCore. Mail is written as
# .eml files to .run/mail.
# `./serve.sh stop ${PORT:-8080}` stops the web server.
set -eu
cd "$(dirname "$0")"
port=${PORT:-8080}
./db.sh
dotnet build Soldato.Nemesis.Events.WebCore/Soldato.Nemesis.Events.WebCore.csproj -nologo -v q
dotnet build stubs/ReCaptcha/ReCaptcha.csproj -nologo -v q
mkdir -p .run/mail
# The reCAPTCHA stand-in on 127.0.0.1:8070, as Web.config's ReCaptcha* settings say (kept if already running).
if ! (exec 3<>/dev/tcp/127.0.0.1/8070) 2>/dev/null; then
  nohup mono stubs/ReCaptcha/bin/Debug/net48/ReCaptchaStandIn.exe 8070 geekcore-captcha-secret >.run/captcha.log 2>&1 &
  echo $! >.run/captcha.pid
fi
# A server being stopped may still hold its FastCGI port for a moment.
./serve.sh stop "$port"
while (exec 3<>/dev/tcp/127.0.0.1/$((port + 1000))) 2>/dev/null; do sleep 0.5; done
./serve.sh Soldato.Nemesis.Events.WebCore "$port"
echo "GeekCore: http://127.0.0.1:$port/"
echo "Mail (one .eml file per message): $PWD/.run/mail"
