-- Quran content (QuranDatabase): Al-Fatiha whole, Al-Ikhlas and An-Nas, and the sajda ayah of Al-Alaq (96:19, the 15th sajda); Arabic (Uthmani and simple) and English (Saheeh International).
-- Translation1 holds the English translation of each ayah.
CREATE TABLE "Juz" (
  "Id" INTEGER PRIMARY KEY AUTOINCREMENT,
  "JuzId" INTEGER,
  "JuzName" TEXT,
  "JuzNameEn" TEXT,
  "Ayats" INTEGER,
  "Rukus" INTEGER,
  "SurahIdStart" INTEGER,
  "AyatIdStart" INTEGER,
  "Remarks" TEXT,
  "AlternateAr" TEXT,
  "AlternateEn" TEXT,
  "MeaningEn" TEXT,
  "MeaningEnEx" TEXT,
  "Info" TEXT,
  "Hizb1" TEXT,
  "Hizb2" TEXT,
  "HizbQuarterNo" INTEGER,
  "HizbQuarterNoPart" INTEGER,
  "SurahId" INTEGER,
  "Hizb" INTEGER,
  "AyatTextClean" TEXT,
  "IsJuzStart" INTEGER,
  "AyatId" INTEGER,
  "AppearingDone" INTEGER,
  "IsParaStart" INTEGER,
  "DisplayEx1" TEXT,
  "DisplayEx2" TEXT
);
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
CREATE TABLE "Ayat" (
  "Id" INTEGER PRIMARY KEY AUTOINCREMENT,
  "SurahId" INTEGER,
  "AyatId" INTEGER,
  "AyahIdSurah" INTEGER,
  "JuzId" INTEGER,
  "PageNo" INTEGER,
  "HizbQuarterNo" INTEGER,
  "RukuNoJuz" INTEGER,
  "RukuNoSurah" INTEGER,
  "SajdaNo" INTEGER,
  "IsRuku" INTEGER,
  "IsPageEnd" INTEGER,
  "IsHizbQuarterEnd" INTEGER,
  "IsJuzStart" INTEGER,
  "IsJuzEnd" INTEGER,
  "IsSurahStart" INTEGER,
  "IsSurahEnd" INTEGER,
  "PauseMarkType" INTEGER,
  "AyatText" TEXT,
  "AyatTextClean" TEXT,
  "AyatTextSimple" TEXT,
  "AyatTextSimpleEnhanced" TEXT,
  "AyatStart" TEXT,
  "Translation1" TEXT,
  "Translation2" TEXT,
  "Translation3" TEXT,
  "Translation4" TEXT,
  "Translation5" TEXT
);
CREATE TABLE "Surah" (
  "Id" INTEGER PRIMARY KEY AUTOINCREMENT,
  "SurahId" INTEGER,
  "SurahName" TEXT NOT NULL DEFAULT '',
  "SurahNameEn" TEXT NOT NULL DEFAULT '',
  "SurahOrder" INTEGER,
  "Ayats" INTEGER,
  "Rukus" INTEGER,
  "IsMadani" INTEGER,
  "JuzId" INTEGER,
  "PageNo" INTEGER,
  "SajdaNo" INTEGER,
  "AlternateAr" TEXT NOT NULL DEFAULT '',
  "AlternateEn" TEXT NOT NULL DEFAULT '',
  "MeaningEn" TEXT NOT NULL DEFAULT '',
  "MeaningEnEx" TEXT NOT NULL DEFAULT '',
  "Info" TEXT NOT NULL DEFAULT '',
  "Remarks" TEXT NOT NULL DEFAULT '',
  "AyatId" INTEGER,
  "AyatStart" TEXT NOT NULL DEFAULT '',
  "AyatTextClean" TEXT NOT NULL DEFAULT '',
  "IsJuzStart" INTEGER,
  "IsParaStart" INTEGER,
  "IsSurahStart" INTEGER
);
CREATE TABLE "MySavedAyats" (
  "Id" INTEGER PRIMARY KEY AUTOINCREMENT,
  "GroupId" INTEGER,
  "SurahId" INTEGER,
  "AyatId" INTEGER
);

INSERT INTO "Ayat" ("Id", "SurahId", "AyatId", "AyahIdSurah", "JuzId", "PageNo", "HizbQuarterNo", "RukuNoJuz", "RukuNoSurah", "SajdaNo", "IsRuku", "IsPageEnd", "IsHizbQuarterEnd", "IsJuzStart", "IsJuzEnd", "IsSurahStart", "IsSurahEnd", "PauseMarkType", "AyatText", "AyatTextClean", "AyatTextSimple", "AyatTextSimpleEnhanced", "AyatStart", "Translation1") VALUES (1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 1, 0, 1, 0, 0, 'بِسْمِ اللَّهِ الرَّحْمَٰنِ الرَّحِيمِ', 'بسم الله الرحمن الرحيم', 'بسم الله الرحمن الرحيم', 'بِسْمِ اللَّهِ الرَّحْمَٰنِ الرَّحِيمِ', 'بسم الله', 'In the name of Allah, the Entirely Merciful, the Especially Merciful.');
INSERT INTO "Ayat" ("Id", "SurahId", "AyatId", "AyahIdSurah", "JuzId", "PageNo", "HizbQuarterNo", "RukuNoJuz", "RukuNoSurah", "SajdaNo", "IsRuku", "IsPageEnd", "IsHizbQuarterEnd", "IsJuzStart", "IsJuzEnd", "IsSurahStart", "IsSurahEnd", "PauseMarkType", "AyatText", "AyatTextClean", "AyatTextSimple", "AyatTextSimpleEnhanced", "AyatStart", "Translation1") VALUES (2, 1, 2, 2, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 'الْحَمْدُ لِلَّهِ رَبِّ الْعَالَمِينَ', 'الحمد لله رب العالمين', 'الحمد لله رب العالمين', 'الْحَمْدُ لِلَّهِ رَبِّ الْعَالَمِينَ', 'الحمد لله', '[All] praise is [due] to Allah, Lord of the worlds -');
INSERT INTO "Ayat" ("Id", "SurahId", "AyatId", "AyahIdSurah", "JuzId", "PageNo", "HizbQuarterNo", "RukuNoJuz", "RukuNoSurah", "SajdaNo", "IsRuku", "IsPageEnd", "IsHizbQuarterEnd", "IsJuzStart", "IsJuzEnd", "IsSurahStart", "IsSurahEnd", "PauseMarkType", "AyatText", "AyatTextClean", "AyatTextSimple", "AyatTextSimpleEnhanced", "AyatStart", "Translation1") VALUES (3, 1, 3, 3, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 'الرَّحْمَٰنِ الرَّحِيمِ', 'الرحمن الرحيم', 'الرحمن الرحيم', 'الرَّحْمَٰنِ الرَّحِيمِ', 'الرحمن الرحيم', 'The Entirely Merciful, the Especially Merciful,');
INSERT INTO "Ayat" ("Id", "SurahId", "AyatId", "AyahIdSurah", "JuzId", "PageNo", "HizbQuarterNo", "RukuNoJuz", "RukuNoSurah", "SajdaNo", "IsRuku", "IsPageEnd", "IsHizbQuarterEnd", "IsJuzStart", "IsJuzEnd", "IsSurahStart", "IsSurahEnd", "PauseMarkType", "AyatText", "AyatTextClean", "AyatTextSimple", "AyatTextSimpleEnhanced", "AyatStart", "Translation1") VALUES (4, 1, 4, 4, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 'مَالِكِ يَوْمِ الدِّينِ', 'مالك يوم الدين', 'مالك يوم الدين', 'مَالِكِ يَوْمِ الدِّينِ', 'مالك يوم', 'Sovereign of the Day of Recompense.');
INSERT INTO "Ayat" ("Id", "SurahId", "AyatId", "AyahIdSurah", "JuzId", "PageNo", "HizbQuarterNo", "RukuNoJuz", "RukuNoSurah", "SajdaNo", "IsRuku", "IsPageEnd", "IsHizbQuarterEnd", "IsJuzStart", "IsJuzEnd", "IsSurahStart", "IsSurahEnd", "PauseMarkType", "AyatText", "AyatTextClean", "AyatTextSimple", "AyatTextSimpleEnhanced", "AyatStart", "Translation1") VALUES (5, 1, 5, 5, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 'إِيَّاكَ نَعْبُدُ وَإِيَّاكَ نَسْتَعِينُ', 'إياك نعبد وإياك نستعين', 'إياك نعبد وإياك نستعين', 'إِيَّاكَ نَعْبُدُ وَإِيَّاكَ نَسْتَعِينُ', 'إياك نعبد', 'It is You we worship and You we ask for help.');
INSERT INTO "Ayat" ("Id", "SurahId", "AyatId", "AyahIdSurah", "JuzId", "PageNo", "HizbQuarterNo", "RukuNoJuz", "RukuNoSurah", "SajdaNo", "IsRuku", "IsPageEnd", "IsHizbQuarterEnd", "IsJuzStart", "IsJuzEnd", "IsSurahStart", "IsSurahEnd", "PauseMarkType", "AyatText", "AyatTextClean", "AyatTextSimple", "AyatTextSimpleEnhanced", "AyatStart", "Translation1") VALUES (6, 1, 6, 6, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 'اهْدِنَا الصِّرَاطَ الْمُسْتَقِيمَ', 'اهدنا الصراط المستقيم', 'اهدنا الصراط المستقيم', 'اهْدِنَا الصِّرَاطَ الْمُسْتَقِيمَ', 'اهدنا الصراط', 'Guide us to the straight path -');
INSERT INTO "Ayat" ("Id", "SurahId", "AyatId", "AyahIdSurah", "JuzId", "PageNo", "HizbQuarterNo", "RukuNoJuz", "RukuNoSurah", "SajdaNo", "IsRuku", "IsPageEnd", "IsHizbQuarterEnd", "IsJuzStart", "IsJuzEnd", "IsSurahStart", "IsSurahEnd", "PauseMarkType", "AyatText", "AyatTextClean", "AyatTextSimple", "AyatTextSimpleEnhanced", "AyatStart", "Translation1") VALUES (7, 1, 7, 7, 1, 1, 1, 1, 1, 0, 1, 0, 0, 0, 0, 0, 1, 0, 'صِرَاطَ الَّذِينَ أَنْعَمْتَ عَلَيْهِمْ غَيْرِ الْمَغْضُوبِ عَلَيْهِمْ وَلَا الضَّالِّينَ', 'صراط الذين أنعمت عليهم غير المغضوب عليهم ولا الضالين', 'صراط الذين أنعمت عليهم غير المغضوب عليهم ولا الضالين', 'صِرَاطَ الَّذِينَ أَنْعَمْتَ عَلَيْهِمْ غَيْرِ الْمَغْضُوبِ عَلَيْهِمْ وَلَا الضَّالِّينَ', 'صراط الذين', 'The path of those upon whom You have bestowed favor, not of those who have evoked [Your] anger or of those who are astray.');
INSERT INTO "Ayat" ("Id", "SurahId", "AyatId", "AyahIdSurah", "JuzId", "PageNo", "HizbQuarterNo", "RukuNoJuz", "RukuNoSurah", "SajdaNo", "IsRuku", "IsPageEnd", "IsHizbQuarterEnd", "IsJuzStart", "IsJuzEnd", "IsSurahStart", "IsSurahEnd", "PauseMarkType", "AyatText", "AyatTextClean", "AyatTextSimple", "AyatTextSimpleEnhanced", "AyatStart", "Translation1") VALUES (6125, 96, 19, 19, 30, 598, 239, 21, 1, 15, 1, 0, 0, 0, 0, 0, 1, 0, 'كَلَّا لَا تُطِعْهُ وَاسْجُدْ وَاقْتَرِبْ', 'كلا لا تطعه واسجد واقترب', 'كلا لا تطعه واسجد واقترب', 'كَلَّا لَا تُطِعْهُ وَاسْجُدْ وَاقْتَرِبْ', 'كلا لا', 'No! Do not obey him. But prostrate and draw near [to Allah].');
INSERT INTO "Ayat" ("Id", "SurahId", "AyatId", "AyahIdSurah", "JuzId", "PageNo", "HizbQuarterNo", "RukuNoJuz", "RukuNoSurah", "SajdaNo", "IsRuku", "IsPageEnd", "IsHizbQuarterEnd", "IsJuzStart", "IsJuzEnd", "IsSurahStart", "IsSurahEnd", "PauseMarkType", "AyatText", "AyatTextClean", "AyatTextSimple", "AyatTextSimpleEnhanced", "AyatStart", "Translation1") VALUES (6222, 112, 1, 1, 30, 604, 240, 37, 1, 0, 0, 0, 0, 0, 0, 1, 0, 0, 'قُلْ هُوَ اللَّهُ أَحَدٌ', 'قل هو الله أحد', 'قل هو الله أحد', 'قُلْ هُوَ اللَّهُ أَحَدٌ', 'قل هو', 'Say, "He is Allah, [who is] One,');
INSERT INTO "Ayat" ("Id", "SurahId", "AyatId", "AyahIdSurah", "JuzId", "PageNo", "HizbQuarterNo", "RukuNoJuz", "RukuNoSurah", "SajdaNo", "IsRuku", "IsPageEnd", "IsHizbQuarterEnd", "IsJuzStart", "IsJuzEnd", "IsSurahStart", "IsSurahEnd", "PauseMarkType", "AyatText", "AyatTextClean", "AyatTextSimple", "AyatTextSimpleEnhanced", "AyatStart", "Translation1") VALUES (6223, 112, 2, 2, 30, 604, 240, 37, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 'اللَّهُ الصَّمَدُ', 'الله الصمد', 'الله الصمد', 'اللَّهُ الصَّمَدُ', 'الله الصمد', 'Allah, the Eternal Refuge.');
INSERT INTO "Ayat" ("Id", "SurahId", "AyatId", "AyahIdSurah", "JuzId", "PageNo", "HizbQuarterNo", "RukuNoJuz", "RukuNoSurah", "SajdaNo", "IsRuku", "IsPageEnd", "IsHizbQuarterEnd", "IsJuzStart", "IsJuzEnd", "IsSurahStart", "IsSurahEnd", "PauseMarkType", "AyatText", "AyatTextClean", "AyatTextSimple", "AyatTextSimpleEnhanced", "AyatStart", "Translation1") VALUES (6224, 112, 3, 3, 30, 604, 240, 37, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 'لَمْ يَلِدْ وَلَمْ يُولَدْ', 'لم يلد ولم يولد', 'لم يلد ولم يولد', 'لَمْ يَلِدْ وَلَمْ يُولَدْ', 'لم يلد', 'He neither begets nor is born,');
INSERT INTO "Ayat" ("Id", "SurahId", "AyatId", "AyahIdSurah", "JuzId", "PageNo", "HizbQuarterNo", "RukuNoJuz", "RukuNoSurah", "SajdaNo", "IsRuku", "IsPageEnd", "IsHizbQuarterEnd", "IsJuzStart", "IsJuzEnd", "IsSurahStart", "IsSurahEnd", "PauseMarkType", "AyatText", "AyatTextClean", "AyatTextSimple", "AyatTextSimpleEnhanced", "AyatStart", "Translation1") VALUES (6225, 112, 4, 4, 30, 604, 240, 37, 1, 0, 1, 0, 0, 0, 0, 0, 1, 0, 'وَلَمْ يَكُن لَّهُ كُفُوًا أَحَدٌ', 'ولم يكن له كفوا أحد', 'ولم يكن له كفوا أحد', 'وَلَمْ يَكُن لَّهُ كُفُوًا أَحَدٌ', 'ولم يكن', 'Nor is there to Him any equivalent."');
INSERT INTO "Ayat" ("Id", "SurahId", "AyatId", "AyahIdSurah", "JuzId", "PageNo", "HizbQuarterNo", "RukuNoJuz", "RukuNoSurah", "SajdaNo", "IsRuku", "IsPageEnd", "IsHizbQuarterEnd", "IsJuzStart", "IsJuzEnd", "IsSurahStart", "IsSurahEnd", "PauseMarkType", "AyatText", "AyatTextClean", "AyatTextSimple", "AyatTextSimpleEnhanced", "AyatStart", "Translation1") VALUES (6231, 114, 1, 1, 30, 604, 240, 39, 1, 0, 0, 0, 0, 0, 0, 1, 0, 0, 'قُلْ أَعُوذُ بِرَبِّ النَّاسِ', 'قل أعوذ برب الناس', 'قل أعوذ برب الناس', 'قُلْ أَعُوذُ بِرَبِّ النَّاسِ', 'قل أعوذ', 'Say, "I seek refuge in the Lord of mankind,');
INSERT INTO "Ayat" ("Id", "SurahId", "AyatId", "AyahIdSurah", "JuzId", "PageNo", "HizbQuarterNo", "RukuNoJuz", "RukuNoSurah", "SajdaNo", "IsRuku", "IsPageEnd", "IsHizbQuarterEnd", "IsJuzStart", "IsJuzEnd", "IsSurahStart", "IsSurahEnd", "PauseMarkType", "AyatText", "AyatTextClean", "AyatTextSimple", "AyatTextSimpleEnhanced", "AyatStart", "Translation1") VALUES (6232, 114, 2, 2, 30, 604, 240, 39, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 'مَلِكِ النَّاسِ', 'ملك الناس', 'ملك الناس', 'مَلِكِ النَّاسِ', 'ملك الناس', 'The Sovereign of mankind.');
INSERT INTO "Ayat" ("Id", "SurahId", "AyatId", "AyahIdSurah", "JuzId", "PageNo", "HizbQuarterNo", "RukuNoJuz", "RukuNoSurah", "SajdaNo", "IsRuku", "IsPageEnd", "IsHizbQuarterEnd", "IsJuzStart", "IsJuzEnd", "IsSurahStart", "IsSurahEnd", "PauseMarkType", "AyatText", "AyatTextClean", "AyatTextSimple", "AyatTextSimpleEnhanced", "AyatStart", "Translation1") VALUES (6233, 114, 3, 3, 30, 604, 240, 39, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 'إِلَٰهِ النَّاسِ', 'إله الناس', 'إله الناس', 'إِلَٰهِ النَّاسِ', 'إله الناس', 'The God of mankind,');
INSERT INTO "Ayat" ("Id", "SurahId", "AyatId", "AyahIdSurah", "JuzId", "PageNo", "HizbQuarterNo", "RukuNoJuz", "RukuNoSurah", "SajdaNo", "IsRuku", "IsPageEnd", "IsHizbQuarterEnd", "IsJuzStart", "IsJuzEnd", "IsSurahStart", "IsSurahEnd", "PauseMarkType", "AyatText", "AyatTextClean", "AyatTextSimple", "AyatTextSimpleEnhanced", "AyatStart", "Translation1") VALUES (6234, 114, 4, 4, 30, 604, 240, 39, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 'مِن شَرِّ الْوَسْوَاسِ الْخَنَّاسِ', 'من شر الوسواس الخناس', 'من شر الوسواس الخناس', 'مِن شَرِّ الْوَسْوَاسِ الْخَنَّاسِ', 'من شر', 'From the evil of the retreating whisperer -');
INSERT INTO "Ayat" ("Id", "SurahId", "AyatId", "AyahIdSurah", "JuzId", "PageNo", "HizbQuarterNo", "RukuNoJuz", "RukuNoSurah", "SajdaNo", "IsRuku", "IsPageEnd", "IsHizbQuarterEnd", "IsJuzStart", "IsJuzEnd", "IsSurahStart", "IsSurahEnd", "PauseMarkType", "AyatText", "AyatTextClean", "AyatTextSimple", "AyatTextSimpleEnhanced", "AyatStart", "Translation1") VALUES (6235, 114, 5, 5, 30, 604, 240, 39, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 'الَّذِي يُوَسْوِسُ فِي صُدُورِ النَّاسِ', 'الذي يوسوس في صدور الناس', 'الذي يوسوس في صدور الناس', 'الَّذِي يُوَسْوِسُ فِي صُدُورِ النَّاسِ', 'الذي يوسوس', 'Who whispers [evil] into the breasts of mankind -');
INSERT INTO "Ayat" ("Id", "SurahId", "AyatId", "AyahIdSurah", "JuzId", "PageNo", "HizbQuarterNo", "RukuNoJuz", "RukuNoSurah", "SajdaNo", "IsRuku", "IsPageEnd", "IsHizbQuarterEnd", "IsJuzStart", "IsJuzEnd", "IsSurahStart", "IsSurahEnd", "PauseMarkType", "AyatText", "AyatTextClean", "AyatTextSimple", "AyatTextSimpleEnhanced", "AyatStart", "Translation1") VALUES (6236, 114, 6, 6, 30, 604, 240, 39, 1, 0, 1, 1, 1, 0, 1, 0, 1, 0, 'مِنَ الْجِنَّةِ وَالنَّاسِ', 'من الجنة والناس', 'من الجنة والناس', 'مِنَ الْجِنَّةِ وَالنَّاسِ', 'من الجنة', 'From among the jinn and mankind."');
INSERT INTO "Surah" ("SurahId", "SurahName", "SurahNameEn", "SurahOrder", "Ayats", "Rukus", "IsMadani", "JuzId", "PageNo", "SajdaNo", "AlternateAr", "AlternateEn", "MeaningEn", "AyatId", "AyatStart", "IsJuzStart", "IsParaStart", "IsSurahStart") VALUES (1, 'الفاتحة', 'Al-Fatihah', 5, 7, 1, 0, 1, 1, 0, 'أم الكتاب', 'Umm al-Kitab', 'The Opener', 1, 'بسم الله', 1, 1, 1);
INSERT INTO "Surah" ("SurahId", "SurahName", "SurahNameEn", "SurahOrder", "Ayats", "Rukus", "IsMadani", "JuzId", "PageNo", "SajdaNo", "AlternateAr", "AlternateEn", "MeaningEn", "AyatId", "AyatStart", "IsJuzStart", "IsParaStart", "IsSurahStart") VALUES (96, 'العلق', 'Al-Alaq', 1, 19, 1, 0, 30, 597, 15, 'اقرأ', 'Iqra', 'The Clot', 1, 'اقرأ باسم', 0, 0, 1);
INSERT INTO "Surah" ("SurahId", "SurahName", "SurahNameEn", "SurahOrder", "Ayats", "Rukus", "IsMadani", "JuzId", "PageNo", "SajdaNo", "AlternateAr", "AlternateEn", "MeaningEn", "AyatId", "AyatStart", "IsJuzStart", "IsParaStart", "IsSurahStart") VALUES (112, 'الإخلاص', 'Al-Ikhlas', 22, 4, 1, 0, 30, 604, 0, 'التوحيد', 'At-Tawhid', 'The Sincerity', 1, 'قل هو', 0, 0, 1);
INSERT INTO "Surah" ("SurahId", "SurahName", "SurahNameEn", "SurahOrder", "Ayats", "Rukus", "IsMadani", "JuzId", "PageNo", "SajdaNo", "AlternateAr", "AlternateEn", "MeaningEn", "AyatId", "AyatStart", "IsJuzStart", "IsParaStart", "IsSurahStart") VALUES (114, 'الناس', 'An-Nas', 21, 6, 1, 0, 30, 604, 0, 'المعوذة', 'Al-Mu''awwidhah', 'Mankind', 1, 'قل أعوذ', 0, 0, 1);
INSERT INTO "Juz" ("JuzId", "JuzName", "JuzNameEn", "Ayats", "SurahIdStart", "AyatIdStart", "SurahId", "AyatId", "HizbQuarterNo", "HizbQuarterNoPart", "Hizb", "Hizb1", "Hizb2", "AyatTextClean", "IsJuzStart", "IsParaStart", "MeaningEn") VALUES (1, 'الم', 'Alif Lam Mim', 148, 1, 1, 1, 1, 1, 1, 1, '1', '2', 'بسم الله الرحمن الرحيم', 1, 1, 'Alif Lam Mim');
INSERT INTO "Juz" ("JuzId", "JuzName", "JuzNameEn", "Ayats", "SurahIdStart", "AyatIdStart", "SurahId", "AyatId", "HizbQuarterNo", "HizbQuarterNoPart", "Hizb", "Hizb1", "Hizb2", "AyatTextClean", "IsJuzStart", "IsParaStart", "MeaningEn") VALUES (30, 'عم', 'Amma', 564, 78, 1, 78, 1, 233, 1, 59, '59', '60', 'عم يتساءلون', 1, 1, 'About what');
INSERT INTO "Info" ("Type", "TypeValue", "TypeValueInt", "IsActive") VALUES ('DbVersion', '1', 1, 1);
INSERT INTO "Info" ("Type", "TypeValue", "TypeValueInt", "IsActive") VALUES ('Continuation', '0', 0, 1);
