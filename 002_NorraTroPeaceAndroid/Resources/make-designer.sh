#!/bin/bash
# Makes Resource.designer.cs from this folder with Debian's aapt (packages aapt, android-framework-res), as the
# Xamarin build does: the file names go to aapt in lower case; the C# names keep the files' own case.
set -e
cd "$(dirname "$0")"
T=$(mktemp -d)
mkdir -p "$T/res" "$T/gen"
for d in */; do
  mkdir -p "$T/res/$d"
  for f in "$d"*; do cp "$f" "$T/res/$(echo "$f" | tr A-Z a-z)"; done
done
aapt package -f -m -J "$T/gen" -M ../AndroidManifest.xml -S "$T/res" -I /usr/share/android-framework-res/framework-res.apk
python3 - "$T" > Resource.designer.cs <<'PY'
import glob, os, re, sys
r = open(glob.glob(sys.argv[1] + '/gen/**/R.java', recursive=True)[0]).read()
names = {os.path.splitext(os.path.basename(f))[0].lower(): os.path.splitext(os.path.basename(f))[0] for f in glob.glob('*/*')}
kinds = {'attr': 'Attribute'}
print('// Made by Resources/make-designer.sh from Resources/ with aapt, as the Xamarin build makes it. Do not edit.')
print('namespace NorraTro.Peace.Droid\n{\n    public partial class Resource\n    {')
for kind, body in re.findall(r'public static final class (\w+) \{(.*?)\n    \}', r, re.S):
    print('        public partial class %s\n        {' % kinds.get(kind, kind.capitalize()))
    for name, value in re.findall(r'public static final int (\w+)=(0x[0-9a-f]+);', body):
        print('            public const int %s = %d;' % (names.get(name, name) if kind in ('layout', 'xml', 'drawable') else name, int(value, 16)))
    print('        }')
print('    }\n}')
PY
rm -rf "$T"
