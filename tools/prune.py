#!/usr/bin/env python3
"""Finds the first-commit files that do not build yet and writes them to the exclusion list.

Usage: python3 tools/prune.py [--out FILE] [--keep] [--try FILE...]   (run from the repo root)
  --out FILE  write the list there instead of build-excluded.txt
  --keep      start from the current list instead of trying every file
  --try F...  build with the list less these files and print their errors; writes nothing
Each round builds Game.csproj, moves every source file with a compile error out of the build,
and builds again, until the rest builds. Errors outside src/ stop it.
Set BUILDTAG to build in a folder of your own under /tmp.
"""
import os, re, subprocess, sys

ROOT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
ERR = re.compile(r'^(.*?)\((\d+),\d+\): error (CS\d+): (.*?)(?: \[.*\])?$')

def build(listfile):
    p = subprocess.run(['dotnet', 'build', os.path.join(ROOT, 'Game.csproj'), '-nologo', '-v', 'q',
                        '-clp:NoSummary', '-p:ExcludeList=' + listfile], capture_output=True, text=True)
    errs = {}
    other = []
    for line in (p.stdout + p.stderr).splitlines():
        m = ERR.match(line.strip())
        if not m:
            if ' error ' in line:
                other.append(line.strip())
            continue
        path = os.path.relpath(m.group(1), ROOT)
        if path.startswith('src/'):
            errs.setdefault(path, []).append('%s(%s): %s %s' % (path, m.group(2), m.group(3), m.group(4)))
        else:
            other.append(line.strip())
    return p.returncode, errs, other

def main():
    args = sys.argv[1:]
    out = os.path.join(ROOT, 'build-excluded.txt')
    if '--out' in args:
        out = os.path.abspath(args[args.index('--out') + 1])
    excluded = set()
    if ('--keep' in args or '--try' in args) and os.path.exists(out):
        excluded = set(l.strip() for l in open(out) if l.strip())
    tmp = out + '.tmp'
    if '--try' in args:
        tries = set(os.path.relpath(os.path.abspath(f), ROOT) for f in args[args.index('--try') + 1:])
        with open(tmp, 'w') as f:
            f.write('\n'.join(sorted(excluded - tries)) + '\n')
        rc, errs, other = build(tmp)
        for line in other[:40]:
            print(line)
        for path in sorted(errs):
            print('%s: %d errors%s' % (path, len(errs[path]), '' if path in tries else ' (not tried)'))
            for e in errs[path][:30]:
                print('  ' + e)
        os.remove(tmp)
        return
    rnd = 0
    while True:
        rnd += 1
        with open(tmp, 'w') as f:
            f.write('\n'.join(sorted(excluded)) + '\n')
        rc, errs, other = build(tmp)
        if other:
            print('errors outside the first commit:', *sorted(set(other))[:40], sep='\n  ')
            sys.exit(1)
        if not errs:
            break
        new = set(errs) - excluded
        print('round %d: %d files with errors, %d newly out' % (rnd, len(errs), len(new)), flush=True)
        if not new:
            print('errors in excluded files?', list(errs)[:5])
            sys.exit(1)
        excluded |= new
    os.replace(tmp, out)
    first = subprocess.run(['git', 'ls-tree', '-r', '--name-only', subprocess.run(['git', 'rev-list', '--max-parents=0', 'HEAD'],
                           capture_output=True, text=True, cwd=ROOT).stdout.split()[-1]], capture_output=True, text=True, cwd=ROOT).stdout.split('\n')
    # The first commit's two parts, 001_zenvodor/src and 002_altavex/src, now stand together in src/.
    first = [re.sub(r'^00[12]_[a-z]+/src/', 'src/', p) for p in first]
    for path in sorted(excluded - set(first)):
        print('new file left out:', path)
    total = sum(1 for _, _, fs in os.walk(os.path.join(ROOT, 'src')) for f in fs if f.endswith('.cs'))
    print('%d of %d files build; %d listed in %s' % (total - len(excluded), total, len(excluded), os.path.relpath(out, ROOT)))

main()
