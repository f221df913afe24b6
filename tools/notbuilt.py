#!/usr/bin/env python3
"""Rebuilds projects and keeps their not-built-yet lists (notbuilt.txt beside each project file).

  python3 tools/notbuilt.py                  every project, in build order
  python3 tools/notbuilt.py PATH.csproj ...  these projects (a later project's list may need a rerun)
  --keep                                     start from the current list instead of taking every file back

A line "path # why" marks a file that stays out for good (a second copy of a class, ...): it is never
taken back.

Each project starts with every file taken back (unless --keep), is built, and each file that
an error names goes on its list; this repeats until the project builds. Errors that name no
file of the project are printed and stop the script.
"""
import os, re, subprocess, sys

ROOT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
ORDER = [
    'Brimera.Common/Brimera.Common.csproj',
    'Brimera.Fiscal/Brimera.Fiscal.csproj',
    'RenriLia.Hub.Objects.Contracts/RenriLia.Hub.Objects.Contracts.csproj',
    'Brimera.ZalneRex.Agent.Contracts/Brimera.ZalneRex.Agent.Contracts.csproj',
    'RenriLia.Plus.Contracts/RenriLia.Plus.Contracts.csproj',
    'Brimera.Objects/Brimera.Objects.csproj',
    'Brimera.Infrastructure/Brimera.Infrastructure.csproj',
    'Brimera.Infrastructure.Persistence/Brimera.Infrastructure.Persistence.csproj',
    'RenriLia.Plus.ApiClient/RenriLia.Plus.ApiClient.csproj',
    'Brimera.Infrastructure.Web/Brimera.Infrastructure.Web.csproj',
    'Brimera.Blazor.Core/Brimera.Blazor.Core.csproj',
    'Brimera.CarreWebComponents/Brimera.CarreWebComponents.csproj',
    'Brimera.CarreWebComponents.BackOffice/Brimera.CarreWebComponents.BackOffice.csproj',
    'Brimera.CarreWebComponents.KioskManager/Brimera.CarreWebComponents.KioskManager.csproj',
    'Brimera.CarreWebComponents.Agent/Brimera.CarreWebComponents.Agent.csproj',
    'SelvoLio/SelvoLio.csproj',
]
# Parts whose files a project compiles besides its own folder.
EXTRA = {'Brimera.Objects': ['Brimera.ApplicationObjects', 'Brimera'],
         'SelvoLio': ['Brimera.SuperApp']}
PLATFORM = re.compile(r'(^|/)Platforms/|\.(android|ios|windows|maccatalyst|tizen)\.cs$')
ERROR = re.compile(r'^(?:\s*\d+>)?(.+?)\((\d+),\d+(?:,\d+,\d+)?\): (?:XamlC )?error (\w+): (.*?)(?: \[[^\]]*\])?$')


def sources(project):
    """Every first-commit source file that the project compiles: path from the root."""
    part = project.split('/')[0]
    out = []
    for p in [part] + EXTRA.get(part, []):
        for dirpath, _, files in os.walk(os.path.join(ROOT, p, 'src')):
            for f in files:
                if f.endswith(('.cs', '.razor', '.xaml')):
                    rel = os.path.relpath(os.path.join(dirpath, f), ROOT)
                    if not PLATFORM.search(rel):
                        out.append(rel)
    return out


UNRESOLVED = re.compile(r'Cannot resolve type "(.+):([A-Za-z_][\w.]*)"')


def xaml_users(files, ns, name):
    """XAML files that name the type NAME of xml namespace NS (errors the XAML generator reports with no file)."""
    out = []
    for f in files:
        if not f.endswith('.xaml'):
            continue
        text = open(os.path.join(ROOT, f), encoding='utf-8', errors='replace').read()
        for prefix, value in re.findall(r'xmlns(?::(\w+))?="([^"]*)"', text):
            if value == ns or value.startswith(ns + ';'):
                if re.search(r'[<{\s]' + (prefix + ':' if prefix else '') + re.escape(name) + r'\b', text):
                    out.append(f)
                    break
    return out


def mangle(rel):
    return re.sub(r'[^A-Za-z0-9]', '_', rel)


def build(project):
    r = subprocess.run(['dotnet', 'build', os.path.join(ROOT, project), '-nologo', '-v:q',
                        '-clp:ErrorsOnly;NoSummary', '--no-restore', '-p:BuildInParallel=true'],
                       capture_output=True, text=True)
    return r.returncode, r.stdout + r.stderr


def run(project, keep):
    listfile = os.path.join(ROOT, os.path.dirname(project), 'notbuilt.txt')
    files = sources(project)
    byfull = {os.path.join(ROOT, f): f for f in files}
    listed, pinned = set(), {}
    if os.path.exists(listfile):
        for l in open(listfile):
            path, _, why = l.partition('#')
            if why.strip():
                pinned[path.strip()] = why.strip()
            elif keep and path.strip():
                listed.add(path.strip())
    listed |= set(pinned)
    rounds = 0
    while True:
        with open(listfile, 'w') as fh:
            fh.write(''.join(l + (' # ' + pinned[l] if l in pinned else '') + '\n' for l in sorted(listed)))
        code, out = build(project)
        rounds += 1
        if code == 0:
            print(f'{project}: builds after {rounds} round(s); {len(listed)} of {len(files)} files not built yet')
            return True
        failing, stray = set(), set()
        for line in out.splitlines():
            m = ERROR.match(line.strip())
            if not m:
                t = UNRESOLVED.search(line)
                if t:
                    failing |= {f for f in xaml_users(files, t.group(1), t.group(2)) if f not in listed}
                elif ': error ' in line:
                    stray.add(line.strip())
                continue
            path = os.path.normpath(m.group(1))
            f = byfull.get(path)
            if f is None and 'GeneratedBindingInterceptors' in path:
                # Binding generator output names its source file, with '-' for '/'.
                encoded = os.path.basename(path).split('-GeneratedBindingInterceptors')[0]
                f = next((v for k, v in byfull.items() if k.replace('/', '-').endswith(encoded)), None)
            if f is None and '/obj/' in path:
                # Generator output (Razor, XAML): map it back to the source file by its path.
                tail = re.split(r'SourceGenerators?\.[A-Za-z]+Generator/|SourceGen/[^/]+/', path)[-1]
                tail = re.sub(r'(_razor|\.xaml)?\.(g|sg|xsg)\.cs$', '', tail)
                for ext in ('.razor', '.xaml'):
                    hits = [v for v in files if v.endswith('/' + tail + ext) or mangle(v).endswith('_' + mangle(tail + ext))]
                    if hits:
                        f = hits[0]
                        break
            if f is None or f in listed:
                if f is None:
                    stray.add(line.strip())
                continue
            failing.add(f)
        if not failing and any('MSB6006' in l for l in stray):
            # The compiler failed on lines mapped (#line) to files of another machine, which no
            # error names: those files go on the list.
            failing = {f for f in files if f.endswith('.cs') and f not in listed and
                       re.search(r'^#line \d+ "(?![./])', open(os.path.join(ROOT, f), encoding='utf-8', errors='replace').read(), re.M)}
        if not failing:
            print(f'{project}: errors that name no file of the project:', file=sys.stderr)
            for s in sorted(stray)[:40]:
                print('  ' + s, file=sys.stderr)
            return False
        listed |= failing
        print(f'  round {rounds}: {len(failing)} more file(s) on the list ({len(listed)} in all)')


def main():
    args = [a for a in sys.argv[1:] if not a.startswith('--')]
    keep = '--keep' in sys.argv
    projects = [os.path.relpath(os.path.abspath(a), ROOT) for a in args] or ORDER
    subprocess.run(['dotnet', 'restore', os.path.join(ROOT, 'SelvoLio.slnx'), '-v:q'], check=True)
    ok = all([run(p, keep) for p in projects])
    sys.exit(0 if ok else 1)


if __name__ == '__main__':
    main()
