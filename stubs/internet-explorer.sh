#!/usr/bin/env bash
# Stands in for the part of Windows with Internet Explorer that the library needs: the registry key
# HKLM\SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl, created here in Mono's registry
# (a folder for each key, lower case).
set -e
mkdir -p "${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine/software/microsoft/internet explorer/main/featurecontrol"
