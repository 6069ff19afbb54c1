#!/bin/sh
# A small setup of the launcher's list: succeeds when the copied manual is beside it.
echo "$0 $@" >> "$(dirname "$0")/setup.log"
test -f "$(dirname "$0")/manual.pdf"
