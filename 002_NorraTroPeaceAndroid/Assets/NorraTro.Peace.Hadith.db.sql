-- Hadith (MainHadithDatabase): Sahih al-Bukhari, books Revelation and Belief, their chapters and hadiths 1, 8 and 9 in Arabic and English (Muhsin Khan),
-- and in Bahasa Indonesia (Lidwa Pusaka): the hadith list reads the other language chosen (Defaults.oA) from HadithText<lang>, ChapterTitle<lang> and Title<lang>.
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
  "CreatedOnUtc" INTEGER,
  "App" TEXT
);
CREATE TABLE "Collections" (
  "CollectionId" INTEGER PRIMARY KEY AUTOINCREMENT,
  "Collection" TEXT,
  "HasBooks" INTEGER,
  "HasChapters" INTEGER,
  "TotalHadith" TEXT,
  "TotalAvailableHadith" TEXT,
  "TitleEn" TEXT,
  "TitleAr" TEXT,
  "ShortIntroEn" TEXT,
  "ShortIntroAr" TEXT,
  "IsActive" INTEGER,
  "CollectionAr" TEXT,
  "AppearingDone" INTEGER,
  "CollectionLangFr" TEXT,
  "CollectionLangTr" TEXT,
  "CollectionLangTm" TEXT,
  "CollectionLangId" TEXT,
  "CollectionLangBd" TEXT,
  "CollectionLangRu" TEXT
);
CREATE TABLE "Hadiths" (
  "HadithId" INTEGER PRIMARY KEY AUTOINCREMENT,
  "CollectionId" INTEGER,
  "BookId" INTEGER,
  "ChapterId" INTEGER,
  "ChaptersId" TEXT,
  "Collection" TEXT,
  "CollectionAr" TEXT,
  "BookNumber" TEXT,
  "BookNumberArabic" TEXT,
  "HadithNumber" TEXT,
  "HadithNumberArabic" TEXT,
  "HadithNumberInBook" TEXT,
  "HadithNumberInBookArabic" TEXT,
  "HadithUrnEn" TEXT,
  "HadithUrnAr" TEXT,
  "HadithGradedEn" TEXT,
  "HadithGradedEnEx" TEXT,
  "HadithGradedByEn" TEXT,
  "HadithGradedAr" TEXT,
  "HadithGradedArEx" TEXT,
  "HadithGradedByAr" TEXT,
  "HadithTextEn" TEXT,
  "HadithTextAr" TEXT,
  "HadithTextOt" TEXT,
  "HadithTextArClean" TEXT,
  "HadithTextUr" TEXT,
  "ChapterNumberEn" TEXT,
  "ChapterNumberAr" TEXT,
  "ChapterTitleEn" TEXT,
  "ChapterTitleAr" TEXT,
  "ChapterTitleUr" TEXT,
  "ChapterTitleOt" TEXT,
  "BookTitleEn" TEXT,
  "BookTitleAr" TEXT,
  "BookTitleUr" TEXT,
  "BookTitleOt" TEXT,
  "HadithTextFr" TEXT,
  "ChapterTitleFr" TEXT,
  "HadithTextId" TEXT,
  "ChapterTitleId" TEXT,
  "HadithTextBd" TEXT,
  "ChapterTitleBd" TEXT,
  "HadithTextTm" TEXT,
  "ChapterTitleTm" TEXT,
  "HadithTextTr" TEXT,
  "ChapterTitleTr" TEXT,
  "HadithTextRu" TEXT,
  "ChapterTitleRu" TEXT,
  "HadithHukum" TEXT,
  "HadithWazahat" TEXT,
  "HadithTakhreej" TEXT,
  "IsActive" INTEGER
);
CREATE TABLE "Chapters" (
  "CollectionAr" TEXT,
  "AppearingDone" INTEGER,
  "NumberOfHadith" TEXT,
  "BookNumberArabic" TEXT,
  "NumberArArabic" TEXT,
  "NumberEnArabic" TEXT,
  "TitleArClean" TEXT,
  "TitleUr" TEXT,
  "IsActive" INTEGER,
  "TitleOt" TEXT,
  "ChapterId" INTEGER PRIMARY KEY AUTOINCREMENT,
  "CollectionId" INTEGER,
  "BookId" INTEGER,
  "Collection" TEXT,
  "BookNumber" TEXT,
  "ChaptersId" TEXT,
  "NumberEn" TEXT,
  "NumberAr" TEXT,
  "TitleEn" TEXT,
  "TitleAr" TEXT,
  "IntroEn" TEXT,
  "EndingEn" TEXT,
  "IntroAr" TEXT,
  "EndingAr" TEXT,
  "TitleFr" TEXT,
  "TitleId" TEXT,
  "TitleBd" TEXT,
  "TitleTm" TEXT,
  "TitleTr" TEXT,
  "TitleRu" TEXT
);
CREATE TABLE "Books" (
  "BookId" INTEGER PRIMARY KEY AUTOINCREMENT,
  "CollectionId" INTEGER,
  "Collection" TEXT,
  "BookNumber" TEXT,
  "TitleEn" TEXT,
  "TitleAr" TEXT,
  "TitleUr" TEXT,
  "TitleOt" TEXT,
  "NumberEn" TEXT,
  "NumberAr" TEXT,
  "TitleFr" TEXT,
  "TitleId" TEXT,
  "TitleBd" TEXT,
  "TitleTm" TEXT,
  "TitleTr" TEXT,
  "TitleRu" TEXT
);
CREATE VIEW "HadithsAll" AS SELECT *, "HadithTextEn" AS "Translation" FROM "Hadiths";

INSERT INTO "Collections" ("CollectionId", "Collection", "CollectionAr", "HasBooks", "HasChapters", "TotalHadith", "TotalAvailableHadith", "TitleEn", "TitleAr", "ShortIntroEn", "ShortIntroAr", "IsActive") VALUES (1, 'bukhari', 'البخاري', 1, 1, '7563', '3', 'Sahih al-Bukhari', 'صحيح البخاري', 'Sahih al-Bukhari is a collection of hadith compiled by Imam Muhammad al-Bukhari.', 'صحيح البخاري جمعه الإمام محمد بن إسماعيل البخاري', 1);
INSERT INTO "Books" ("BookId", "CollectionId", "Collection", "BookNumber", "TitleEn", "TitleAr", "NumberEn", "NumberAr") VALUES (1, 1, 'bukhari', '1', 'Revelation', 'كتاب بدء الوحى', '1', '١');
INSERT INTO "Books" ("BookId", "CollectionId", "Collection", "BookNumber", "TitleEn", "TitleAr", "NumberEn", "NumberAr") VALUES (2, 1, 'bukhari', '2', 'Belief', 'كتاب الإيمان', '2', '٢');
INSERT INTO "Chapters" ("ChapterId", "CollectionId", "BookId", "Collection", "BookNumber", "ChaptersId", "NumberEn", "NumberAr", "TitleEn", "TitleAr", "IsActive") VALUES (1, 1, 1, 'bukhari', '1', '1', '1', '١', 'How the Divine Revelation started being revealed to Allah''s Messenger', 'كيف كان بدء الوحى إلى رسول الله صلى الله عليه وسلم', 1);
INSERT INTO "Chapters" ("ChapterId", "CollectionId", "BookId", "Collection", "BookNumber", "ChaptersId", "NumberEn", "NumberAr", "TitleEn", "TitleAr", "IsActive") VALUES (2, 1, 2, 'bukhari', '2', '2', '1', '١', 'The statement of the Prophet: Islam is based on five principles', 'قول النبي صلى الله عليه وسلم بني الإسلام على خمس', 1);
INSERT INTO "Chapters" ("ChapterId", "CollectionId", "BookId", "Collection", "BookNumber", "ChaptersId", "NumberEn", "NumberAr", "TitleEn", "TitleAr", "IsActive") VALUES (3, 1, 2, 'bukhari', '2', '3', '2', '٢', 'Matters of faith', 'أمور الإيمان', 1);
INSERT INTO "Hadiths" ("HadithId", "CollectionId", "BookId", "ChapterId", "ChaptersId", "Collection", "CollectionAr", "BookNumber", "HadithNumber", "HadithNumberArabic", "HadithNumberInBook", "HadithNumberInBookArabic", "HadithTextEn", "HadithTextAr", "HadithTextArClean", "ChapterNumberEn", "ChapterNumberAr", "ChapterTitleEn", "ChapterTitleAr", "BookTitleEn", "BookTitleAr", "HadithGradedEn", "IsActive") VALUES (1, 1, 1, 1, '1', 'bukhari', 'البخاري', '1', '1', '١', '1', '١', 'Narrated ''Umar bin Al-Khattab: I heard Allah''s Messenger (ﷺ) saying, "The reward of deeds depends upon the intentions and every person will get the reward according to what he has intended. So whoever emigrated for worldly benefits or for a woman to marry, his emigration was for what he emigrated for."', 'عَنْ عُمَرَ بْنِ الْخَطَّابِ رضى الله عنه قَالَ سَمِعْتُ رَسُولَ اللَّهِ صلى الله عليه وسلم يَقُولُ ‏"‏ إِنَّمَا الأَعْمَالُ بِالنِّيَّاتِ، وَإِنَّمَا لِكُلِّ امْرِئٍ مَا نَوَى، فَمَنْ كَانَتْ هِجْرَتُهُ إِلَى دُنْيَا يُصِيبُهَا أَوْ إِلَى امْرَأَةٍ يَنْكِحُهَا فَهِجْرَتُهُ إِلَى مَا هَاجَرَ إِلَيْهِ ‏"', 'عن عمر بن الخطاب رضى الله عنه قال سمعت رسول الله صلى الله عليه وسلم يقول إنما الأعمال بالنيات وإنما لكل امرئ ما نوى فمن كانت هجرته إلى دنيا يصيبها أو إلى امرأة ينكحها فهجرته إلى ما هاجر إليه', '1', '١', 'How the Divine Revelation started being revealed to Allah''s Messenger', 'كيف كان بدء الوحى إلى رسول الله صلى الله عليه وسلم', 'Revelation', 'كتاب بدء الوحى', 'Sahih', 1);
INSERT INTO "Hadiths" ("HadithId", "CollectionId", "BookId", "ChapterId", "ChaptersId", "Collection", "CollectionAr", "BookNumber", "HadithNumber", "HadithNumberArabic", "HadithNumberInBook", "HadithNumberInBookArabic", "HadithTextEn", "HadithTextAr", "HadithTextArClean", "ChapterNumberEn", "ChapterNumberAr", "ChapterTitleEn", "ChapterTitleAr", "BookTitleEn", "BookTitleAr", "HadithGradedEn", "IsActive") VALUES (2, 1, 2, 2, '2', 'bukhari', 'البخاري', '2', '8', '٨', '1', '١', 'Narrated Ibn ''Umar: Allah''s Messenger (ﷺ) said: Islam is based on (the following) five (principles): 1. To testify that none has the right to be worshipped but Allah and Muhammad is Allah''s Messenger. 2. To offer the (compulsory congregational) prayers dutifully and perfectly. 3. To pay Zakat (i.e. obligatory charity). 4. To perform Hajj. (i.e. Pilgrimage to Mecca) 5. To observe fast during the month of Ramadan.', 'عَنِ ابْنِ عُمَرَ رضى الله عنهما قَالَ قَالَ رَسُولُ اللَّهِ صلى الله عليه وسلم ‏"‏ بُنِيَ الإِسْلاَمُ عَلَى خَمْسٍ شَهَادَةِ أَنْ لاَ إِلَهَ إِلاَّ اللَّهُ وَأَنَّ مُحَمَّدًا رَسُولُ اللَّهِ، وَإِقَامِ الصَّلاَةِ، وَإِيتَاءِ الزَّكَاةِ، وَالْحَجِّ، وَصَوْمِ رَمَضَانَ ‏"', 'عن ابن عمر رضى الله عنهما قال قال رسول الله صلى الله عليه وسلم بني الإسلام على خمس شهادة أن لا إله إلا الله وأن محمدا رسول الله وإقام الصلاة وإيتاء الزكاة والحج وصوم رمضان', '1', '١', 'The statement of the Prophet: Islam is based on five principles', 'قول النبي صلى الله عليه وسلم بني الإسلام على خمس', 'Belief', 'كتاب الإيمان', 'Sahih', 1);
INSERT INTO "Hadiths" ("HadithId", "CollectionId", "BookId", "ChapterId", "ChaptersId", "Collection", "CollectionAr", "BookNumber", "HadithNumber", "HadithNumberArabic", "HadithNumberInBook", "HadithNumberInBookArabic", "HadithTextEn", "HadithTextAr", "HadithTextArClean", "ChapterNumberEn", "ChapterNumberAr", "ChapterTitleEn", "ChapterTitleAr", "BookTitleEn", "BookTitleAr", "HadithGradedEn", "IsActive") VALUES (3, 1, 2, 3, '3', 'bukhari', 'البخاري', '2', '9', '٩', '2', '٢', 'Narrated Abu Huraira: The Prophet (ﷺ) said, "Faith (Belief) consists of more than sixty branches (i.e. parts). And Haya (modesty) is a part of faith."', 'عَنْ أَبِي هُرَيْرَةَ رضى الله عنه عَنِ النَّبِيِّ صلى الله عليه وسلم قَالَ ‏"‏ الإِيمَانُ بِضْعٌ وَسِتُّونَ شُعْبَةً، وَالْحَيَاءُ شُعْبَةٌ مِنَ الإِيمَانِ ‏"', 'عن أبي هريرة رضى الله عنه عن النبي صلى الله عليه وسلم قال الإيمان بضع وستون شعبة والحياء شعبة من الإيمان', '2', '٢', 'Matters of faith', 'أمور الإيمان', 'Belief', 'كتاب الإيمان', 'Sahih', 1);
INSERT INTO "Info" ("Type", "TypeValue", "TypeValueInt", "IsActive", "App") VALUES ('DbVersion', '1', 1, 1, 'hadith');
UPDATE "Collections" SET "CollectionLangId" = 'Shahih Bukhari' WHERE "CollectionId" = 1;
UPDATE "Books" SET "TitleId" = 'Permulaan Wahyu' WHERE "BookId" = 1;
UPDATE "Books" SET "TitleId" = 'Iman' WHERE "BookId" = 2;
UPDATE "Chapters" SET "TitleId" = 'Bagaimana permulaan turunnya wahyu kepada Rasulullah shallallahu ''alaihi wasallam' WHERE "ChapterId" = 1;
UPDATE "Chapters" SET "TitleId" = 'Sabda Nabi shallallahu ''alaihi wasallam: Islam dibangun di atas lima perkara' WHERE "ChapterId" = 2;
UPDATE "Chapters" SET "TitleId" = 'Perkara-perkara iman' WHERE "ChapterId" = 3;
UPDATE "Hadiths" SET "ChapterTitleId" = (SELECT "TitleId" FROM "Chapters" WHERE "Chapters"."ChapterId" = "Hadiths"."ChapterId");
UPDATE "Hadiths" SET "HadithTextId" = 'Dari Umar bin Al Khaththab radliallahu ''anhu berkata; saya mendengar Rasulullah shallallahu ''alaihi wasallam bersabda: "Semua perbuatan tergantung niatnya, dan (balasan) bagi tiap-tiap orang (tergantung) apa yang diniatkan; barangsiapa niat hijrahnya karena dunia yang ingin digapainya atau karena seorang perempuan yang ingin dinikahinya, maka hijrahnya adalah kepada apa dia diniatkan."' WHERE "HadithId" = 1;
UPDATE "Hadiths" SET "HadithTextId" = 'Dari Ibnu ''Umar radliallahu ''anhuma berkata: Rasulullah shallallahu ''alaihi wasallam bersabda: "Islam dibangun di atas lima (perkara): persaksian bahwa tidak ada ilah selain Allah dan bahwa Muhammad utusan Allah, mendirikan shalat, menunaikan zakat, haji dan puasa Ramadlan."' WHERE "HadithId" = 2;
UPDATE "Hadiths" SET "HadithTextId" = 'Dari Abu Hurairah radliallahu ''anhu dari Nabi shallallahu ''alaihi wasallam bersabda: "Iman itu ada enam puluh lebih cabang, dan malu adalah bagian dari iman."' WHERE "HadithId" = 3;
