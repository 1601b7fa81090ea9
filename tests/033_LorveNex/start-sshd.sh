#!/usr/bin/env bash
# Starts a local sshd for the SSH client test (033): Debian's openssh-server, listening on 127.0.0.1:${SSH_TEST_PORT:-2222},
# with a test user logging in by password. Run as root (CI does); installs the server when missing.
set -e
port=${SSH_TEST_PORT:-2222}; user=${SSH_TEST_USER:-simplssh}; pass=${SSH_TEST_PASSWORD:-simplssh-test}
if [ ! -x /usr/sbin/sshd ]; then apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq openssh-server >/dev/null; fi
id "$user" >/dev/null 2>&1 || useradd -m -s /bin/sh "$user"
echo "$user:$pass" | chpasswd
dir=/tmp/simpl-sshd; mkdir -p "$dir" /run/sshd
[ -f "$dir/host_key" ] || ssh-keygen -q -t ed25519 -N '' -f "$dir/host_key"
cat > "$dir/sshd_config" <<CFG
ListenAddress 127.0.0.1
Port $port
HostKey $dir/host_key
PasswordAuthentication yes
KbdInteractiveAuthentication no
UsePAM no
PidFile $dir/sshd.pid
CFG
if [ -f "$dir/sshd.pid" ] && kill -0 "$(cat "$dir/sshd.pid")" 2>/dev/null; then exit 0; fi
/usr/sbin/sshd -f "$dir/sshd_config"
