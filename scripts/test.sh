#!/bin/bash
# The test command: installs and starts what Slingshot needs, builds every part, starts the portal
# and runs all the tests.
set -e
cd "$(dirname "$0")/.."
bash scripts/install.sh
for project in SlingshotLogging/src/Code/Slingshot/Slingshot.Logging.Example \
               SlingshotKML/src/Back-endApp/SlingshotKML.Example; do
    dotnet build -nologo -v q "$project"
done
bash scripts/portal.sh
dotnet test tests/Slingshot.Tests
