#!/bin/bash
# Local mail servers of the notification service: Postfix (SMTP 127.0.0.1:2525) hands every mail to Dovecot
# (LMTP 127.0.0.1:2424), which stores it in run/mail/maildir/<address>/ and serves it over POP3 on 127.0.0.1:110.
# Configs come from this folder; their filled-in copies, queues, mailboxes and logs go to run/mail/ (gitignored).
# Env: ELRENO_RUN (default <repo>/run).
set -e
HERE="$(cd "$(dirname "$0")" && pwd)"
ROOT="$(cd "$HERE/../.." && pwd)"
RUN="${ELRENO_RUN:-$ROOT/run}/mail"
if [ ! -x /usr/sbin/postfix ] || [ ! -x /usr/sbin/dovecot ] || [ ! -x /usr/lib/dovecot/pop3 ] || [ ! -x /usr/lib/dovecot/lmtp ]; then
  echo "postfix postfix/main_mailer_type select No configuration" | debconf-set-selections
  DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends postfix dovecot-core dovecot-pop3d dovecot-lmtpd >/dev/null
fi
"$HERE/stop.sh" >/dev/null 2>&1 || true
mkdir -p "$RUN/postfix" "$RUN/postfix-spool" "$RUN/postfix-data" "$RUN/dovecot-base" "$RUN/dovecot-state" "$RUN/maildir"
chmod 755 "$RUN" "$(dirname "$RUN")"
chown postfix:postfix "$RUN/postfix-data"
chown mail:mail "$RUN/maildir"
for f in main.cf master.cf; do sed "s#@RUN@#$RUN#g" "$HERE/postfix/$f" >"$RUN/postfix/$f"; done
sed "s#@RUN@#$RUN#g" "$HERE/dovecot.conf" >"$RUN/dovecot.conf"
/usr/sbin/dovecot -c "$RUN/dovecot.conf" </dev/null >>"$RUN/dovecot.log" 2>&1
/usr/sbin/postfix -c "$RUN/postfix" set-permissions >/dev/null 2>&1 || true
/usr/sbin/postfix -c "$RUN/postfix" start </dev/null >>"$RUN/postfix.log" 2>&1
for port in 2525 110 2424; do
  for i in $(seq 1 40); do
    if (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null; then break; fi
    [ "$i" = 40 ] && { echo "mail server on port $port did not start; see $RUN/*.log" >&2; exit 1; }
    sleep 0.25
  done
done
echo "mail: SMTP 127.0.0.1:2525, POP3 127.0.0.1:110 (user = address, password elreno-local), mailboxes in $RUN/maildir"
