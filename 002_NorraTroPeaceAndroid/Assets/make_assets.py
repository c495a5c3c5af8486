#!/usr/bin/env python3
"""Builds the database assets: each "<file>.sql" here becomes "<file>", the SQLite file the app opens.
The extra hadith database (ExtraHadithDatabase, read first when present) and the Arabic and English ones
(ArabicHadithDatabase, EnglishHadithDatabase: the texts merged into the hadiths) hold the same data as the main one."""
import glob
import os
import sqlite3

here = os.path.dirname(os.path.abspath(__file__))
SAME = {"NorraTro.Peace.Hadith.db.sql": ["NorraTro.Peace.Hadith.ext.db", "NorraTro.Peace.Hadith.ar.db", "NorraTro.Peace.Hadith.en.db"]}
jobs = []
for script in sorted(glob.glob(os.path.join(here, "*.sql"))):
    jobs.append((script, script[:-len(".sql")]))
    jobs += [(script, os.path.join(here, name)) for name in SAME.get(os.path.basename(script), [])]
for script, target in jobs:
    if os.path.exists(target):
        os.remove(target)
    with open(script, encoding="utf-8") as f:
        sql = f.read()
    connection = sqlite3.connect(target)
    connection.executescript(sql)
    connection.commit()
    connection.execute("VACUUM")
    connection.close()
    print(os.path.basename(target))
