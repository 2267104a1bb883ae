#!/usr/bin/env bash
# End-to-end tests: each case runs the built GenVersion.exe in a scratch Keil-style tree.
root=$(cd "$(dirname "$0")/.." && pwd)
dotnet build "$root/GenVersion.csproj" -nologo -v q || exit 1
export LANG=C.UTF-8 PATH="$root/stubs:$PATH"
passed=0 failed=0
tmp=$(mktemp -d); trap 'rm -rf "$tmp"' EXIT

check()
{
    if eval "$2"
    then
        passed=$((passed + 1))
    else
        failed=$((failed + 1)); echo "FAIL: $1"
    fi
}

# layout JSON AXF...: a temp project with Version/FirmwareVersion.json and an image in each folder named
layout()
{
    t=$(mktemp -d -p "$tmp"); mkdir "$t/Version"; printf '%s' "$1" > "$t/Version/FirmwareVersion.json"; shift
    printf 'image \x00\x01\xfe\xff' > "$t/image.raw"
    for f in "$@"
    do
        mkdir -p "$t/$f"; objcopy -I binary -O elf32-little "$t/image.raw" "$t/$f/fw.axf"
    done
    cd "$t/Version"
}

run() { out=$(printf '%s\n' "$@" | mono "$root/bin/Debug/net48/GenVersion.exe" 2>&1); json=$(cat FirmwareVersion.json); }

start='{"versions":[{"itemname":"Item","projectname":"Proj","first":1,"second":2,"third":3,"message":"old"}]}'

layout "$start" Objects; run Y "new fix"
check "Y keeps the old entry" '[[ $json == *"\"third\":3,\"message\":\"old\"}"* ]]'
check "Y adds an entry with third+1 and the message" '[[ $json == *"\"first\":1,\"second\":2,\"third\":4,\"message\":\"new fix\"}]}" ]]'
check "Y names the bin by the new version" 'cmp -s Bridefen-Item-Proj-v1.2.4.bin ../image.raw'

layout "$start" Objects; run N " more"
check "N appends the message, version unchanged" '[[ $json == *"\"third\":3,\"message\":\"old more\"}]}" ]]'
check "N names the bin by the current version" 'cmp -s Bridefen-Item-Proj-v1.2.3.bin ../image.raw'

layout "$start"; run Y msg
check "no image: error printed" '[[ $out == *"没有任何固件"* ]]'
check "no image: no bin" '! ls *.bin >/dev/null 2>&1'
check "no image: history still saved" '[[ $json == *"\"third\":4,\"message\":\"msg\"}]}" ]]'

layout "$start" Objects Listings; run Y msg
check "two images: error printed" '[[ $out == *"数量过多"* ]]'
check "two images: no bin" '! ls *.bin >/dev/null 2>&1'

layout "" Objects; run Y msg
check "empty history: error printed" '[[ $out == *"没有数据"* ]]'
check "empty history: file stays empty" '[[ ! -s FirmwareVersion.json ]]'

echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
