#!/usr/bin/env python3
"""Builds the database assets: each "<file>.sql" here becomes "<file>", the SQLite file the app opens."""
import glob
import os
import sqlite3

here = os.path.dirname(os.path.abspath(__file__))
for script in sorted(glob.glob(os.path.join(here, "*.sql"))):
    target = script[:-len(".sql")]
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
