-- Quran translations (TranslationDatabase): English, Saheeh International, for the ayat in NorraTro.Peace.db.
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
CREATE TABLE "Translations" (
  "Id" INTEGER PRIMARY KEY AUTOINCREMENT,
  "SurahId" INTEGER,
  "AyatId" INTEGER,
  "AyatIdId" INTEGER,
  "AyahIdSurah" INTEGER,
  "AyatTextClean" TEXT,
  "Translation1" TEXT,
  "Translation2" TEXT,
  "Translation3" TEXT,
  "Translation4" TEXT,
  "Translation5" TEXT
);
CREATE TABLE "Translators" (
  "Id" INTEGER PRIMARY KEY AUTOINCREMENT,
  "TranslatorId" INTEGER,
  "TranslatorKey" TEXT,
  "TranslatorEn" TEXT,
  "TranslatorAr" TEXT,
  "TranslatorShort" TEXT,
  "TranslatorVer" TEXT,
  "Language" TEXT,
  "IsRTL" INTEGER,
  "IsHTML" INTEGER,
  "IsActive" INTEGER,
  "IsDown" INTEGER,
  "IsFavourite" INTEGER,
  "OrderNo" INTEGER,
  "CreatedOn" INTEGER,
  "ModifiedOn" INTEGER,
  "ModifiedOnUtc" INTEGER
);

INSERT INTO "Translations" ("Id", "SurahId", "AyatId", "AyatIdId", "AyahIdSurah", "AyatTextClean", "Translation1") VALUES (1, 1, 1, 1, 1, 'بسم الله الرحمن الرحيم', 'In the name of Allah, the Entirely Merciful, the Especially Merciful.');
INSERT INTO "Translations" ("Id", "SurahId", "AyatId", "AyatIdId", "AyahIdSurah", "AyatTextClean", "Translation1") VALUES (2, 1, 2, 2, 2, 'الحمد لله رب العالمين', '[All] praise is [due] to Allah, Lord of the worlds -');
INSERT INTO "Translations" ("Id", "SurahId", "AyatId", "AyatIdId", "AyahIdSurah", "AyatTextClean", "Translation1") VALUES (3, 1, 3, 3, 3, 'الرحمن الرحيم', 'The Entirely Merciful, the Especially Merciful,');
INSERT INTO "Translations" ("Id", "SurahId", "AyatId", "AyatIdId", "AyahIdSurah", "AyatTextClean", "Translation1") VALUES (4, 1, 4, 4, 4, 'مالك يوم الدين', 'Sovereign of the Day of Recompense.');
INSERT INTO "Translations" ("Id", "SurahId", "AyatId", "AyatIdId", "AyahIdSurah", "AyatTextClean", "Translation1") VALUES (5, 1, 5, 5, 5, 'إياك نعبد وإياك نستعين', 'It is You we worship and You we ask for help.');
INSERT INTO "Translations" ("Id", "SurahId", "AyatId", "AyatIdId", "AyahIdSurah", "AyatTextClean", "Translation1") VALUES (6, 1, 6, 6, 6, 'اهدنا الصراط المستقيم', 'Guide us to the straight path -');
INSERT INTO "Translations" ("Id", "SurahId", "AyatId", "AyatIdId", "AyahIdSurah", "AyatTextClean", "Translation1") VALUES (7, 1, 7, 7, 7, 'صراط الذين أنعمت عليهم غير المغضوب عليهم ولا الضالين', 'The path of those upon whom You have bestowed favor, not of those who have evoked [Your] anger or of those who are astray.');
INSERT INTO "Translations" ("Id", "SurahId", "AyatId", "AyatIdId", "AyahIdSurah", "AyatTextClean", "Translation1") VALUES (8, 112, 1, 6222, 1, 'قل هو الله أحد', 'Say, "He is Allah, [who is] One,');
INSERT INTO "Translations" ("Id", "SurahId", "AyatId", "AyatIdId", "AyahIdSurah", "AyatTextClean", "Translation1") VALUES (9, 112, 2, 6223, 2, 'الله الصمد', 'Allah, the Eternal Refuge.');
INSERT INTO "Translations" ("Id", "SurahId", "AyatId", "AyatIdId", "AyahIdSurah", "AyatTextClean", "Translation1") VALUES (10, 112, 3, 6224, 3, 'لم يلد ولم يولد', 'He neither begets nor is born,');
INSERT INTO "Translations" ("Id", "SurahId", "AyatId", "AyatIdId", "AyahIdSurah", "AyatTextClean", "Translation1") VALUES (11, 112, 4, 6225, 4, 'ولم يكن له كفوا أحد', 'Nor is there to Him any equivalent."');
INSERT INTO "Translations" ("Id", "SurahId", "AyatId", "AyatIdId", "AyahIdSurah", "AyatTextClean", "Translation1") VALUES (12, 114, 1, 6231, 1, 'قل أعوذ برب الناس', 'Say, "I seek refuge in the Lord of mankind,');
INSERT INTO "Translations" ("Id", "SurahId", "AyatId", "AyatIdId", "AyahIdSurah", "AyatTextClean", "Translation1") VALUES (13, 114, 2, 6232, 2, 'ملك الناس', 'The Sovereign of mankind.');
INSERT INTO "Translations" ("Id", "SurahId", "AyatId", "AyatIdId", "AyahIdSurah", "AyatTextClean", "Translation1") VALUES (14, 114, 3, 6233, 3, 'إله الناس', 'The God of mankind,');
INSERT INTO "Translations" ("Id", "SurahId", "AyatId", "AyatIdId", "AyahIdSurah", "AyatTextClean", "Translation1") VALUES (15, 114, 4, 6234, 4, 'من شر الوسواس الخناس', 'From the evil of the retreating whisperer -');
INSERT INTO "Translations" ("Id", "SurahId", "AyatId", "AyatIdId", "AyahIdSurah", "AyatTextClean", "Translation1") VALUES (16, 114, 5, 6235, 5, 'الذي يوسوس في صدور الناس', 'Who whispers [evil] into the breasts of mankind -');
INSERT INTO "Translations" ("Id", "SurahId", "AyatId", "AyatIdId", "AyahIdSurah", "AyatTextClean", "Translation1") VALUES (17, 114, 6, 6236, 6, 'من الجنة والناس', 'From among the jinn and mankind."');
INSERT INTO "Translations" ("Id", "SurahId", "AyatId", "AyatIdId", "AyahIdSurah", "AyatTextClean", "Translation1") VALUES (18, 96, 19, 6125, 19, 'كلا لا تطعه واسجد واقترب', 'No! Do not obey him. But prostrate and draw near [to Allah].');
INSERT INTO "Translators" ("TranslatorId", "TranslatorKey", "TranslatorEn", "TranslatorAr", "TranslatorShort", "TranslatorVer", "Language", "IsRTL", "IsHTML", "IsActive", "IsDown", "OrderNo") VALUES (1, 'en.sahih', 'Saheeh International', 'صحيح انترناشونال', 'Sahih', '1', 'en', 0, 0, 1, 1, 1);
INSERT INTO "Info" ("Type", "TypeValue", "TypeValueInt", "IsActive") VALUES ('DbVersion', '1', 1, 1);
