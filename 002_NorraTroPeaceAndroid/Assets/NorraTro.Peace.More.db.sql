-- More data (MoreDatabase): azkaar (Morning, Evening), reciters and their surahs (every surah of the Quran sample; ReciterSizes fills as files are sized), cities and countries.
CREATE TABLE "Info" (
  "Id" INTEGER PRIMARY KEY AUTOINCREMENT,
  "Type" TEXT,
  "TypeValue" TEXT,
  "TypeValueEx" TEXT,
  "TypeValueInt" INTEGER,
  "Remarks" TEXT,
  "RemarksEx" TEXT,
  "IsActive" INTEGER,
  "CreatedOn" INTEGER,
  "CreatedOnUtc" INTEGER
);
CREATE TABLE "Cities" (
  "CityId" INTEGER,
  "CountryId" INTEGER,
  "CountryName" TEXT,
  "CityName" TEXT,
  "Longitude" REAL,
  "Latitude" REAL,
  "TimeZone" TEXT,
  "TimeZoneWin" TEXT,
  "TimeZoneOffset" REAL,
  "TimeZoneOffsetGmt" REAL,
  "TimeZoneOffsetDst" REAL,
  "CountryCode" TEXT,
  "Lat" INTEGER,
  "Lng" INTEGER,
  "IsActive" INTEGER
);
CREATE TABLE "Countries" (
  "CountryId" INTEGER,
  "CountryName" TEXT,
  "IsActive" INTEGER
);
CREATE TABLE "Azkaars" (
  "Id" INTEGER PRIMARY KEY AUTOINCREMENT,
  "AzkaarId" INTEGER,
  "Category" TEXT,
  "OrderNo" INTEGER,
  "HeaderAr" TEXT,
  "HeaderEn" TEXT,
  "HeaderUr" TEXT,
  "TextAr" TEXT,
  "TextEn" TEXT,
  "TextUr" TEXT,
  "TextTr" TEXT,
  "FooterAr" TEXT,
  "FooterEn" TEXT,
  "FooterUr" TEXT,
  "Reference" TEXT,
  "Reference1" TEXT,
  "Reference2" TEXT,
  "Reference3" TEXT,
  "LinkReference" TEXT,
  "LinkReferenceIsActive" INTEGER,
  "Counts" INTEGER,
  "CountsLife" INTEGER,
  "CountsPlay" INTEGER,
  "CountsReset" INTEGER,
  "AudioPath" TEXT,
  "AudioPathLocal" TEXT,
  "FileNames" TEXT,
  "FileSizes" TEXT,
  "IsDown" INTEGER,
  "IsFavourite" INTEGER,
  "IsActive" INTEGER,
  "IsHTML" INTEGER,
  "IsRTL" INTEGER,
  "Language" TEXT,
  "TranslatorId" INTEGER,
  "TranslatorKey" TEXT,
  "TranslatorEn" TEXT,
  "TranslatorAr" TEXT,
  "TranslatorShort" TEXT,
  "TranslatorVer" TEXT,
  "Ver" TEXT,
  "VerAudio" TEXT,
  "AzkaarDate" TEXT,
  "CreatedOn" INTEGER,
  "ModifiedOn" INTEGER,
  "ModifiedOnUtc" INTEGER
);
CREATE TABLE "Reciters" (
  "Id" INTEGER PRIMARY KEY AUTOINCREMENT,
  "ReciterId" INTEGER,
  "ReciterKey" TEXT,
  "ReciterEn" TEXT,
  "ReciterAr" TEXT,
  "ReciterEnShort" TEXT,
  "ReciterArShort" TEXT,
  "RiwayatEn" TEXT,
  "RiwayatAr" TEXT,
  "Surahs" TEXT,
  "IsExternal" INTEGER,
  "IsActive" INTEGER,
  "OrderNo" INTEGER,
  "CountsPlay" INTEGER
);
CREATE TABLE "AudioSurah" (
  "Id" INTEGER PRIMARY KEY AUTOINCREMENT,
  "ReciterKey" TEXT,
  "SurahId" INTEGER,
  "Size" INTEGER,
  "Url" TEXT
);
CREATE TABLE "ReciterSizes" (
  "Id" INTEGER PRIMARY KEY AUTOINCREMENT,
  "ReciterKey" TEXT,
  "SurahId" INTEGER,
  "Size" INTEGER,
  "CountsPlay" INTEGER
);

INSERT INTO "Azkaars" ("AzkaarId", "Category", "OrderNo", "HeaderAr", "HeaderEn", "TextAr", "TextEn", "Reference", "Counts", "IsActive", "IsFavourite", "IsRTL", "Language", "Ver", "FileNames", "FileSizes") VALUES (1, 'Hadith', 1, 'أذكار الصباح', 'Morning', 'أَصْبَحْنَا وَأَصْبَحَ الْمُلْكُ لِلَّهِ، وَالْحَمْدُ لِلَّهِ', 'We have reached the morning and at this very time all sovereignty belongs to Allah, and all praise is for Allah.', 'Muslim', 1, 1, 0, 1, 'en', '1', 'azkaar_1.mp3', '8044');
INSERT INTO "Azkaars" ("AzkaarId", "Category", "OrderNo", "HeaderAr", "HeaderEn", "TextAr", "TextEn", "Reference", "Counts", "IsActive", "IsFavourite", "IsRTL", "Language", "Ver", "FileNames", "FileSizes") VALUES (2, 'Hadith', 2, 'أذكار الصباح', 'Morning', 'اللَّهُمَّ بِكَ أَصْبَحْنَا، وَبِكَ أَمْسَيْنَا، وَبِكَ نَحْيَا، وَبِكَ نَمُوتُ، وَإِلَيْكَ النُّشُورُ', 'O Allah, by You we enter the morning and by You we enter the evening, by You we live and by You we die, and to You is the resurrection.', 'At-Tirmidhi', 1, 1, 0, 1, 'en', '1', 'azkaar_2.mp3', '8044');
INSERT INTO "Azkaars" ("AzkaarId", "Category", "OrderNo", "HeaderAr", "HeaderEn", "TextAr", "TextEn", "Reference", "Counts", "IsActive", "IsFavourite", "IsRTL", "Language", "Ver", "FileNames", "FileSizes") VALUES (3, 'Hadith', 3, 'أذكار الصباح', 'Morning', 'سُبْحَانَ اللَّهِ وَبِحَمْدِهِ', 'Glory is to Allah and praise is to Him.', 'Muslim', 100, 1, 0, 1, 'en', '1', 'azkaar_3.mp3', '8044');
INSERT INTO "Azkaars" ("AzkaarId", "Category", "OrderNo", "HeaderAr", "HeaderEn", "TextAr", "TextEn", "Reference", "Counts", "IsActive", "IsFavourite", "IsRTL", "Language", "Ver", "FileNames", "FileSizes") VALUES (4, 'Quran', 1, 'آية الكرسي', 'Ayat al-Kursi', 'اللَّهُ لَا إِلَٰهَ إِلَّا هُوَ الْحَيُّ الْقَيُّومُ', 'Allah, there is no deity except Him, the Ever-Living, the Sustainer of existence.', 'Al-Baqarah 2:255', 1, 1, 0, 1, 'en', '1', 'azkaar_4.mp3', '8044');
INSERT INTO "Azkaars" ("AzkaarId", "Category", "OrderNo", "HeaderAr", "HeaderEn", "TextAr", "TextEn", "Reference", "Counts", "IsActive", "IsFavourite", "IsRTL", "Language", "Ver", "FileNames", "FileSizes") VALUES (5, 'Quran', 2, 'سورة الإخلاص', 'Al-Ikhlas', 'قُلْ هُوَ اللَّهُ أَحَدٌ', 'Say, He is Allah, the One.', 'Al-Ikhlas 112:1', 3, 1, 0, 1, 'en', '1', 'azkaar_5.mp3', '8044');
INSERT INTO "Azkaars" ("AzkaarId", "Category", "OrderNo", "HeaderAr", "HeaderEn", "TextAr", "TextEn", "Reference", "Counts", "IsActive", "IsFavourite", "IsRTL", "Language", "Ver", "FileNames", "FileSizes") VALUES (6, 'Quran', 3, 'دعاء من القرآن', 'Dua from the Quran', 'رَبَّنَا آتِنَا فِي الدُّنْيَا حَسَنَةً وَفِي الْآخِرَةِ حَسَنَةً وَقِنَا عَذَابَ النَّارِ', 'Our Lord, give us good in this world and good in the Hereafter, and protect us from the punishment of the Fire.', 'Al-Baqarah 2:201', 1, 1, 0, 1, 'en', '1', 'azkaar_6.mp3', '8044');
INSERT INTO "Reciters" ("ReciterId", "ReciterKey", "ReciterEn", "ReciterAr", "ReciterEnShort", "ReciterArShort", "RiwayatEn", "RiwayatAr", "Surahs", "IsExternal", "IsActive", "OrderNo") VALUES (1, 'Alafasy', 'Mishary Rashid Alafasy', 'مشاري راشد العفاسي', 'Alafasy', 'العفاسي', 'Hafs from Asim', 'حفص عن عاصم', '1,96,112,114', 0, 1, 1);
INSERT INTO "Reciters" ("ReciterId", "ReciterKey", "ReciterEn", "ReciterAr", "ReciterEnShort", "ReciterArShort", "RiwayatEn", "RiwayatAr", "Surahs", "IsExternal", "IsActive", "OrderNo") VALUES (2, 'AbdulBaset', 'Abdul Basit Abdul Samad', 'عبد الباسط عبد الصمد', 'Abdul Basit', 'عبد الباسط', 'Hafs from Asim', 'حفص عن عاصم', '1,96,112,114', 0, 1, 2);
INSERT INTO "AudioSurah" ("ReciterKey", "SurahId", "Size", "Url") VALUES ('Alafasy', 1, 0, NULL);
INSERT INTO "AudioSurah" ("ReciterKey", "SurahId", "Size", "Url") VALUES ('Alafasy', 96, 0, NULL);
INSERT INTO "AudioSurah" ("ReciterKey", "SurahId", "Size", "Url") VALUES ('Alafasy', 112, 0, NULL);
INSERT INTO "AudioSurah" ("ReciterKey", "SurahId", "Size", "Url") VALUES ('Alafasy', 114, 0, NULL);
INSERT INTO "AudioSurah" ("ReciterKey", "SurahId", "Size", "Url") VALUES ('AbdulBaset', 1, 0, NULL);
INSERT INTO "AudioSurah" ("ReciterKey", "SurahId", "Size", "Url") VALUES ('AbdulBaset', 96, 0, NULL);
INSERT INTO "AudioSurah" ("ReciterKey", "SurahId", "Size", "Url") VALUES ('AbdulBaset', 112, 0, NULL);
INSERT INTO "AudioSurah" ("ReciterKey", "SurahId", "Size", "Url") VALUES ('AbdulBaset', 114, 0, NULL);
INSERT INTO "Cities" ("CityId", "CountryId", "CountryName", "CityName", "Latitude", "Longitude", "TimeZone", "TimeZoneWin", "TimeZoneOffset", "TimeZoneOffsetGmt", "TimeZoneOffsetDst", "CountryCode", "Lat", "Lng", "IsActive") VALUES (1, 1, 'Saudi Arabia', 'Mecca', 21.4225, 39.8262, 'Asia/Riyadh', 'Arab Standard Time', 3.0, 3.0, 0.0, 'SA', 21, 39, 1);
INSERT INTO "Cities" ("CityId", "CountryId", "CountryName", "CityName", "Latitude", "Longitude", "TimeZone", "TimeZoneWin", "TimeZoneOffset", "TimeZoneOffsetGmt", "TimeZoneOffsetDst", "CountryCode", "Lat", "Lng", "IsActive") VALUES (2, 1, 'Saudi Arabia', 'Medina', 24.4686, 39.6142, 'Asia/Riyadh', 'Arab Standard Time', 3.0, 3.0, 0.0, 'SA', 24, 39, 1);
INSERT INTO "Cities" ("CityId", "CountryId", "CountryName", "CityName", "Latitude", "Longitude", "TimeZone", "TimeZoneWin", "TimeZoneOffset", "TimeZoneOffsetGmt", "TimeZoneOffsetDst", "CountryCode", "Lat", "Lng", "IsActive") VALUES (3, 2, 'United Kingdom', 'London', 51.5074, -0.1278, 'Europe/London', 'GMT Standard Time', 0.0, 0.0, 1.0, 'GB', 51, 0, 1);
INSERT INTO "Cities" ("CityId", "CountryId", "CountryName", "CityName", "Latitude", "Longitude", "TimeZone", "TimeZoneWin", "TimeZoneOffset", "TimeZoneOffsetGmt", "TimeZoneOffsetDst", "CountryCode", "Lat", "Lng", "IsActive") VALUES (4, 3, 'Egypt', 'Cairo', 30.0444, 31.2357, 'Africa/Cairo', 'Egypt Standard Time', 2.0, 2.0, 0.0, 'EG', 30, 31, 1);
INSERT INTO "Cities" ("CityId", "CountryId", "CountryName", "CityName", "Latitude", "Longitude", "TimeZone", "TimeZoneWin", "TimeZoneOffset", "TimeZoneOffsetGmt", "TimeZoneOffsetDst", "CountryCode", "Lat", "Lng", "IsActive") VALUES (5, 4, 'Indonesia', 'Jakarta', -6.2088, 106.8456, 'Asia/Jakarta', 'SE Asia Standard Time', 7.0, 7.0, 0.0, 'ID', -6, 106, 1);
INSERT INTO "Cities" ("CityId", "CountryId", "CountryName", "CityName", "Latitude", "Longitude", "TimeZone", "TimeZoneWin", "TimeZoneOffset", "TimeZoneOffsetGmt", "TimeZoneOffsetDst", "CountryCode", "Lat", "Lng", "IsActive") VALUES (6, 5, 'Turkey', 'Istanbul', 41.0082, 28.9784, 'Europe/Istanbul', 'Turkey Standard Time', 3.0, 3.0, 0.0, 'TR', 41, 28, 1);
INSERT INTO "Countries" ("CountryId", "CountryName", "IsActive") VALUES (1, 'Saudi Arabia', 1);
INSERT INTO "Countries" ("CountryId", "CountryName", "IsActive") VALUES (2, 'United Kingdom', 1);
INSERT INTO "Countries" ("CountryId", "CountryName", "IsActive") VALUES (3, 'Egypt', 1);
INSERT INTO "Countries" ("CountryId", "CountryName", "IsActive") VALUES (4, 'Indonesia', 1);
INSERT INTO "Countries" ("CountryId", "CountryName", "IsActive") VALUES (5, 'Turkey', 1);
INSERT INTO "Info" ("Type", "TypeValue", "TypeValueInt", "IsActive") VALUES ('DbVersion', '1', 1, 1);
