#!/bin/sh
# A small setup of the launcher's list: records its run and succeeds.
echo "$0 $@" >> "$(dirname "$0")/setup.log"
exit 0
