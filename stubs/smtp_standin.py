#!/usr/bin/python3
"""Stand-in for the SMTP server that crash reports go to (Debian's python3-aiosmtpd).

  /usr/bin/python3 stubs/smtp_standin.py [--host localhost] [--port 587] [--dir /tmp/usb_link_smtp]

It makes a self-signed certificate for HOST (the SmtpHost setting) in DIR once, has Mono trust it
(cert-sync --user; each certificate's subject is its own, so none takes another's place there), then serves SMTP on HOST:PORT with STARTTLS required before AUTH and mail. Every
message it receives is written to DIR/mail/NNN.eml and its subject printed.
"""
import argparse
import os
import ssl
import subprocess
import time

from aiosmtpd.controller import Controller
from aiosmtpd.smtp import AuthResult


class MailFolder:
    def __init__(self, folder):
        self.folder = folder
        os.makedirs(folder, exist_ok=True)

    async def handle_DATA(self, server, session, envelope):
        number = len(os.listdir(self.folder)) + 1
        path = os.path.join(self.folder, "%03d.eml" % number)
        with open(path, "wb") as f:
            f.write(("X-Auth-User: %s\r\nX-Envelope-From: %s\r\nX-Envelope-To: %s\r\n" % (
                session.auth_data.login.decode() if session.auth_data else "(none)",
                envelope.mail_from, ", ".join(envelope.rcpt_tos))).encode())
            f.write(envelope.original_content or envelope.content)
        subject = [line for line in envelope.content.decode(errors="replace").splitlines()
                   if line.lower().startswith("subject:")]
        print(time.strftime("%H:%M:%S ") + "mail %s: %s" % (path, subject[0] if subject else ""), flush=True)
        return "250 Message accepted for delivery"


def accept_login(server, session, envelope, mechanism, auth_data):
    return AuthResult(success=True, auth_data=auth_data)


def certificate(folder, host):
    cert, key = os.path.join(folder, "cert.pem"), os.path.join(folder, "key.pem")
    if not os.path.exists(cert):
        subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "365",
                        "-keyout", key, "-out", cert, "-subj", "/O=SMTP stand-in %d/CN=%s" % (time.time_ns(), host),
                        "-addext", "subjectAltName=DNS:" + host],
                       check=True, stdout=subprocess.DEVNULL, stderr=subprocess.DEVNULL)
        subprocess.run(["cert-sync", "--user", "--quiet", cert], check=True)
    context = ssl.create_default_context(ssl.Purpose.CLIENT_AUTH)
    context.load_cert_chain(cert, key)
    context.set_ciphers("DEFAULT:@SECLEVEL=0")
    return context


def main():
    parser = argparse.ArgumentParser(description=__doc__.split("\n")[0])
    parser.add_argument("--host", default="localhost", help="the host name the SmtpHost setting names")
    parser.add_argument("--port", type=int, default=587)
    parser.add_argument("--dir", default="/tmp/usb_link_smtp")
    args = parser.parse_args()

    os.makedirs(args.dir, exist_ok=True)
    controller = Controller(MailFolder(os.path.join(args.dir, "mail")), hostname=args.host, port=args.port,
                            tls_context=certificate(args.dir, args.host), require_starttls=True,
                            authenticator=accept_login, auth_require_tls=True)
    controller.start()
    print(time.strftime("%H:%M:%S ") + "SMTP on %s:%d, mail in %s" % (args.host, args.port,
          os.path.join(args.dir, "mail")), flush=True)
    try:
        while True:
            time.sleep(3600)
    except KeyboardInterrupt:
        controller.stop()


if __name__ == "__main__":
    main()
