#!/bin/bash
# Instala o MariaDB (pacote do Debian) se faltar, inicia-o e cria os bancos de Produção (sigee)
# e de Homologação (sigee_homologacao), com o usuário sigee em 127.0.0.1. Pode ser rodado de novo.
set -e
if ! command -v mariadbd > /dev/null; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
service mariadb start
mariadb <<'SQL'
CREATE DATABASE IF NOT EXISTS sigee;
CREATE DATABASE IF NOT EXISTS sigee_homologacao;
CREATE USER IF NOT EXISTS 'sigee'@'127.0.0.1' IDENTIFIED BY 'sigee';
CREATE USER IF NOT EXISTS 'sigee'@'localhost' IDENTIFIED BY 'sigee';
GRANT ALL ON sigee.* TO 'sigee'@'127.0.0.1', 'sigee'@'localhost';
GRANT ALL ON sigee_homologacao.* TO 'sigee'@'127.0.0.1', 'sigee'@'localhost';
SQL
