#!/bin/sh
# A small setup of the launcher's list: it fails (exit code 3).
echo "$0 $@" >> "$(dirname "$0")/setup.log"
exit 3
