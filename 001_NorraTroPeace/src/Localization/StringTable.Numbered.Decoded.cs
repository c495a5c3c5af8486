namespace Localization
{
    internal partial class StringTable
    {
        public static string GetString375()
        {
            return StringCache[375] ?? DecodeString(375, 5341, 7);
        }

        public static string GetString376()
        {
            return StringCache[376] ?? DecodeString(376, 5348, 18);
        }

        public static string GetString377()
        {
            return StringCache[377] ?? DecodeString(377, 5366, 20);
        }

        public static string GetString378()
        {
            return StringCache[378] ?? DecodeString(378, 5386, 19);
        }

        public static string GetString379()
        {
            return StringCache[379] ?? DecodeString(379, 5405, 22);
        }

        public static string GetString380()
        {
            return StringCache[380] ?? DecodeString(380, 5427, 22);
        }

        public static string GetString381()
        {
            return StringCache[381] ?? DecodeString(381, 5449, 25);
        }

        public static string GetString382()
        {
            return StringCache[382] ?? DecodeString(382, 5474, 15);
        }

        public static string GetString383()
        {
            return StringCache[383] ?? DecodeString(383, 5489, 23);
        }

        public static string GetString384()
        {
            return StringCache[384] ?? DecodeString(384, 5512, 28);
        }

        public static string GetString385()
        {
            return StringCache[385] ?? DecodeString(385, 5540, 26);
        }

        public static string GetString386()
        {
            return StringCache[386] ?? DecodeString(386, 5566, 35);
        }

        public static string GetString387()
        {
            return StringCache[387] ?? DecodeString(387, 5601, 28);
        }

        public static string GetString388()
        {
            return StringCache[388] ?? DecodeString(388, 5629, 27);
        }

        public static string GetString389()
        {
            return StringCache[389] ?? DecodeString(389, 5656, 18);
        }

        public static string GetString390()
        {
            return StringCache[390] ?? DecodeString(390, 5674, 12);
        }

        public static string GetString391()
        {
            return StringCache[391] ?? DecodeString(391, 5686, 8);
        }

        public static string GetString392()
        {
            return StringCache[392] ?? DecodeString(392, 5694, 12);
        }

        public static string GetString393()
        {
            return StringCache[393] ?? DecodeString(393, 5706, 16);
        }

        public static string GetString394()
        {
            return StringCache[394] ?? DecodeString(394, 5722, 19);
        }

        public static string GetString395()
        {
            return StringCache[395] ?? DecodeString(395, 5741, 13);
        }

        public static string GetString396()
        {
            return StringCache[396] ?? DecodeString(396, 5754, 15);
        }

        public static string GetString397()
        {
            return StringCache[397] ?? DecodeString(397, 5769, 14);
        }

        public static string GetString398()
        {
            return StringCache[398] ?? DecodeString(398, 5783, 15);
        }

        public static string GetString399()
        {
            return StringCache[399] ?? DecodeString(399, 5798, 17);
        }

        public static string GetString400()
        {
            return StringCache[400] ?? DecodeString(400, 5815, 21);
        }

        public static string GetString401()
        {
            return StringCache[401] ?? DecodeString(401, 5836, 23);
        }

        public static string GetString402()
        {
            return StringCache[402] ?? DecodeString(402, 5859, 14);
        }

        public static string GetString403()
        {
            return StringCache[403] ?? DecodeString(403, 5873, 21);
        }

        public static string GetString404()
        {
            return StringCache[404] ?? DecodeString(404, 5894, 26);
        }

        public static string GetString405()
        {
            return StringCache[405] ?? DecodeString(405, 5920, 20);
        }

        public static string GetString406()
        {
            return StringCache[406] ?? DecodeString(406, 5940, 11);
        }

        public static string GetString407()
        {
            return StringCache[407] ?? DecodeString(407, 5951, 13);
        }

        public static string GetString408()
        {
            return StringCache[408] ?? DecodeString(408, 5964, 13);
        }

        public static string GetString409()
        {
            return StringCache[409] ?? DecodeString(409, 5977, 17);
        }

        public static string GetString410()
        {
            return StringCache[410] ?? DecodeString(410, 5994, 17);
        }

        public static string GetString411()
        {
            return StringCache[411] ?? DecodeString(411, 6011, 23);
        }

        public static string GetString412()
        {
            return StringCache[412] ?? DecodeString(412, 6034, 12);
        }

        public static string GetString413()
        {
            return StringCache[413] ?? DecodeString(413, 6046, 7);
        }

        public static string GetString414()
        {
            return StringCache[414] ?? DecodeString(414, 6053, 12);
        }

        public static string GetString415()
        {
            return StringCache[415] ?? DecodeString(415, 6065, 16);
        }

        public static string GetString416()
        {
            return StringCache[416] ?? DecodeString(416, 6081, 18);
        }

        public static string GetString417()
        {
            return StringCache[417] ?? DecodeString(417, 6099, 18);
        }

        public static string GetString418()
        {
            return StringCache[418] ?? DecodeString(418, 6117, 14);
        }

        public static string GetString419()
        {
            return StringCache[419] ?? DecodeString(419, 6131, 9);
        }

        public static string GetString420()
        {
            return StringCache[420] ?? DecodeString(420, 6140, 22);
        }

        public static string GetString421()
        {
            return StringCache[421] ?? DecodeString(421, 6162, 22);
        }

        public static string GetString422()
        {
            return StringCache[422] ?? DecodeString(422, 6184, 24);
        }

        public static string GetString423()
        {
            return StringCache[423] ?? DecodeString(423, 6208, 21);
        }

        public static string GetString424()
        {
            return StringCache[424] ?? DecodeString(424, 6229, 20);
        }

        public static string GetString425()
        {
            return StringCache[425] ?? DecodeString(425, 6249, 13);
        }

        public static string GetString426()
        {
            return StringCache[426] ?? DecodeString(426, 6262, 10);
        }

        public static string GetString427()
        {
            return StringCache[427] ?? DecodeString(427, 6272, 19);
        }

        public static string GetString428()
        {
            return StringCache[428] ?? DecodeString(428, 6291, 15);
        }

        public static string GetString429()
        {
            return StringCache[429] ?? DecodeString(429, 6306, 20);
        }

        public static string GetString430()
        {
            return StringCache[430] ?? DecodeString(430, 6326, 19);
        }

        public static string GetString431()
        {
            return StringCache[431] ?? DecodeString(431, 6345, 20);
        }

        public static string GetString432()
        {
            return StringCache[432] ?? DecodeString(432, 6365, 14);
        }

        public static string GetString433()
        {
            return StringCache[433] ?? DecodeString(433, 6379, 25);
        }

        public static string GetString434()
        {
            return StringCache[434] ?? DecodeString(434, 6404, 18);
        }

        public static string GetString435()
        {
            return StringCache[435] ?? DecodeString(435, 6422, 20);
        }

        public static string GetString436()
        {
            return StringCache[436] ?? DecodeString(436, 6442, 23);
        }

        public static string GetString437()
        {
            return StringCache[437] ?? DecodeString(437, 6465, 36);
        }

        public static string GetString438()
        {
            return StringCache[438] ?? DecodeString(438, 6501, 23);
        }

        public static string GetString439()
        {
            return StringCache[439] ?? DecodeString(439, 6524, 33);
        }

        public static string GetString440()
        {
            return StringCache[440] ?? DecodeString(440, 6557, 21);
        }

        public static string GetString441()
        {
            return StringCache[441] ?? DecodeString(441, 6578, 21);
        }

        public static string GetString442()
        {
            return StringCache[442] ?? DecodeString(442, 6599, 23);
        }

        public static string GetString443()
        {
            return StringCache[443] ?? DecodeString(443, 6622, 27);
        }

        public static string GetString444()
        {
            return StringCache[444] ?? DecodeString(444, 6649, 12);
        }

        public static string GetString445()
        {
            return StringCache[445] ?? DecodeString(445, 6661, 23);
        }

        public static string GetString446()
        {
            return StringCache[446] ?? DecodeString(446, 6684, 16);
        }

        public static string GetString447()
        {
            return StringCache[447] ?? DecodeString(447, 6700, 35);
        }

        public static string GetString448()
        {
            return StringCache[448] ?? DecodeString(448, 6735, 28);
        }

        public static string GetString449()
        {
            return StringCache[449] ?? DecodeString(449, 6763, 26);
        }

        public static string GetString450()
        {
            return StringCache[450] ?? DecodeString(450, 6789, 26);
        }

        public static string GetString451()
        {
            return StringCache[451] ?? DecodeString(451, 6815, 21);
        }

        public static string GetString452()
        {
            return StringCache[452] ?? DecodeString(452, 6836, 26);
        }

        public static string GetString453()
        {
            return StringCache[453] ?? DecodeString(453, 6862, 19);
        }

        public static string GetString454()
        {
            return StringCache[454] ?? DecodeString(454, 6881, 32);
        }

        public static string GetString455()
        {
            return StringCache[455] ?? DecodeString(455, 6913, 24);
        }

        public static string GetString456()
        {
            return StringCache[456] ?? DecodeString(456, 6937, 16);
        }

        public static string GetString457()
        {
            return StringCache[457] ?? DecodeString(457, 6953, 34);
        }

        public static string GetString458()
        {
            return StringCache[458] ?? DecodeString(458, 6987, 18);
        }

        public static string GetString459()
        {
            return StringCache[459] ?? DecodeString(459, 7005, 15);
        }

        public static string GetString460()
        {
            return StringCache[460] ?? DecodeString(460, 7020, 23);
        }

        public static string GetString461()
        {
            return StringCache[461] ?? DecodeString(461, 7043, 23);
        }

        public static string GetString462()
        {
            return StringCache[462] ?? DecodeString(462, 7066, 17);
        }

        public static string GetString463()
        {
            return StringCache[463] ?? DecodeString(463, 7083, 16);
        }

        public static string GetString464()
        {
            return StringCache[464] ?? DecodeString(464, 7099, 18);
        }

        public static string GetString465()
        {
            return StringCache[465] ?? DecodeString(465, 7117, 18);
        }

        public static string GetString466()
        {
            return StringCache[466] ?? DecodeString(466, 7135, 27);
        }

        public static string GetString467()
        {
            return StringCache[467] ?? DecodeString(467, 7162, 31);
        }

        public static string GetString468()
        {
            return StringCache[468] ?? DecodeString(468, 7193, 36);
        }

        public static string GetString469()
        {
            return StringCache[469] ?? DecodeString(469, 7229, 47);
        }

        public static string GetString470()
        {
            return StringCache[470] ?? DecodeString(470, 7276, 35);
        }

        public static string GetString471()
        {
            return StringCache[471] ?? DecodeString(471, 7311, 18);
        }

        public static string GetString472()
        {
            return StringCache[472] ?? DecodeString(472, 7329, 34);
        }

        public static string GetString473()
        {
            return StringCache[473] ?? DecodeString(473, 7363, 39);
        }

        public static string GetString474()
        {
            return StringCache[474] ?? DecodeString(474, 7402, 29);
        }

        public static string GetString475()
        {
            return StringCache[475] ?? DecodeString(475, 7431, 28);
        }

        public static string GetString476()
        {
            return StringCache[476] ?? DecodeString(476, 7459, 20);
        }

        public static string GetString477()
        {
            return StringCache[477] ?? DecodeString(477, 7479, 12);
        }

        public static string GetString478()
        {
            return StringCache[478] ?? DecodeString(478, 7491, 27);
        }

        public static string GetString479()
        {
            return StringCache[479] ?? DecodeString(479, 7518, 37);
        }

        public static string GetString480()
        {
            return StringCache[480] ?? DecodeString(480, 7555, 15);
        }

        public static string GetString481()
        {
            return StringCache[481] ?? DecodeString(481, 7570, 30);
        }

        public static string GetString482()
        {
            return StringCache[482] ?? DecodeString(482, 7600, 42);
        }

        public static string GetString483()
        {
            return StringCache[483] ?? DecodeString(483, 7642, 42);
        }

        public static string GetString484()
        {
            return StringCache[484] ?? DecodeString(484, 7684, 19);
        }

        public static string GetString485()
        {
            return StringCache[485] ?? DecodeString(485, 7703, 23);
        }

        public static string GetString486()
        {
            return StringCache[486] ?? DecodeString(486, 7726, 33);
        }

        public static string GetString487()
        {
            return StringCache[487] ?? DecodeString(487, 7759, 22);
        }

        public static string GetString488()
        {
            return StringCache[488] ?? DecodeString(488, 7781, 26);
        }

        public static string GetString489()
        {
            return StringCache[489] ?? DecodeString(489, 7807, 15);
        }

        public static string GetString490()
        {
            return StringCache[490] ?? DecodeString(490, 7822, 34);
        }

        public static string GetString491()
        {
            return StringCache[491] ?? DecodeString(491, 7856, 30);
        }

        public static string GetString492()
        {
            return StringCache[492] ?? DecodeString(492, 7886, 21);
        }

        public static string GetString493()
        {
            return StringCache[493] ?? DecodeString(493, 7907, 27);
        }

        public static string GetString494()
        {
            return StringCache[494] ?? DecodeString(494, 7934, 33);
        }

        public static string GetString495()
        {
            return StringCache[495] ?? DecodeString(495, 7967, 22);
        }

        public static string GetString496()
        {
            return StringCache[496] ?? DecodeString(496, 7989, 16);
        }

        public static string GetString497()
        {
            return StringCache[497] ?? DecodeString(497, 8005, 24);
        }

        public static string GetString498()
        {
            return StringCache[498] ?? DecodeString(498, 8029, 20);
        }

        public static string GetString499()
        {
            return StringCache[499] ?? DecodeString(499, 8049, 26);
        }

        public static string GetString500()
        {
            return StringCache[500] ?? DecodeString(500, 8075, 32);
        }

        public static string GetString501()
        {
            return StringCache[501] ?? DecodeString(501, 8107, 29);
        }

        public static string GetString502()
        {
            return StringCache[502] ?? DecodeString(502, 8136, 36);
        }

        public static string GetString503()
        {
            return StringCache[503] ?? DecodeString(503, 8172, 42);
        }

        public static string GetString504()
        {
            return StringCache[504] ?? DecodeString(504, 8214, 20);
        }

        public static string GetString505()
        {
            return StringCache[505] ?? DecodeString(505, 8234, 25);
        }

        public static string GetString506()
        {
            return StringCache[506] ?? DecodeString(506, 8259, 24);
        }

        public static string GetString507()
        {
            return StringCache[507] ?? DecodeString(507, 8283, 26);
        }

        public static string GetString508()
        {
            return StringCache[508] ?? DecodeString(508, 8309, 26);
        }

        public static string GetString509()
        {
            return StringCache[509] ?? DecodeString(509, 8335, 25);
        }

        public static string GetString510()
        {
            return StringCache[510] ?? DecodeString(510, 8360, 14);
        }

        public static string GetString511()
        {
            return StringCache[511] ?? DecodeString(511, 8374, 33);
        }

        public static string GetString512()
        {
            return StringCache[512] ?? DecodeString(512, 8407, 27);
        }

        public static string GetString513()
        {
            return StringCache[513] ?? DecodeString(513, 8434, 17);
        }

        public static string GetString514()
        {
            return StringCache[514] ?? DecodeString(514, 8451, 17);
        }

        public static string GetString515()
        {
            return StringCache[515] ?? DecodeString(515, 8468, 20);
        }

        public static string GetString516()
        {
            return StringCache[516] ?? DecodeString(516, 8488, 19);
        }

        public static string GetString517()
        {
            return StringCache[517] ?? DecodeString(517, 8507, 20);
        }

        public static string GetString518()
        {
            return StringCache[518] ?? DecodeString(518, 8527, 23);
        }

        public static string GetString519()
        {
            return StringCache[519] ?? DecodeString(519, 8550, 22);
        }

        public static string GetString520()
        {
            return StringCache[520] ?? DecodeString(520, 8572, 29);
        }

        public static string GetString521()
        {
            return StringCache[521] ?? DecodeString(521, 8601, 27);
        }

        public static string GetString522()
        {
            return StringCache[522] ?? DecodeString(522, 8628, 41);
        }

        public static string GetString523()
        {
            return StringCache[523] ?? DecodeString(523, 8669, 40);
        }

        public static string GetString524()
        {
            return StringCache[524] ?? DecodeString(524, 8709, 25);
        }

        public static string GetString525()
        {
            return StringCache[525] ?? DecodeString(525, 8734, 18);
        }

        public static string GetString526()
        {
            return StringCache[526] ?? DecodeString(526, 8752, 18);
        }

        public static string GetString527()
        {
            return StringCache[527] ?? DecodeString(527, 8770, 16);
        }

        public static string GetString528()
        {
            return StringCache[528] ?? DecodeString(528, 8786, 22);
        }

        public static string GetString529()
        {
            return StringCache[529] ?? DecodeString(529, 8808, 16);
        }

        public static string GetString530()
        {
            return StringCache[530] ?? DecodeString(530, 8824, 20);
        }

        public static string GetString531()
        {
            return StringCache[531] ?? DecodeString(531, 8844, 25);
        }

        public static string GetString532()
        {
            return StringCache[532] ?? DecodeString(532, 8869, 11);
        }

        public static string GetString533()
        {
            return StringCache[533] ?? DecodeString(533, 8880, 12);
        }

        public static string GetString534()
        {
            return StringCache[534] ?? DecodeString(534, 8892, 20);
        }

        public static string GetString535()
        {
            return StringCache[535] ?? DecodeString(535, 8912, 17);
        }

        public static string GetString536()
        {
            return StringCache[536] ?? DecodeString(536, 8929, 21);
        }

        public static string GetString537()
        {
            return StringCache[537] ?? DecodeString(537, 8950, 18);
        }

        public static string GetString538()
        {
            return StringCache[538] ?? DecodeString(538, 8968, 10);
        }

        public static string GetString539()
        {
            return StringCache[539] ?? DecodeString(539, 8978, 24);
        }

        public static string GetString540()
        {
            return StringCache[540] ?? DecodeString(540, 9002, 20);
        }

        public static string GetString541()
        {
            return StringCache[541] ?? DecodeString(541, 9022, 21);
        }

        public static string GetString542()
        {
            return StringCache[542] ?? DecodeString(542, 9043, 13);
        }

        public static string GetString543()
        {
            return StringCache[543] ?? DecodeString(543, 9056, 23);
        }

        public static string GetString544()
        {
            return StringCache[544] ?? DecodeString(544, 9079, 27);
        }

        public static string GetString545()
        {
            return StringCache[545] ?? DecodeString(545, 9106, 23);
        }

        public static string GetString546()
        {
            return StringCache[546] ?? DecodeString(546, 9129, 23);
        }

        public static string GetString547()
        {
            return StringCache[547] ?? DecodeString(547, 9152, 37);
        }

        public static string GetString548()
        {
            return StringCache[548] ?? DecodeString(548, 9189, 22);
        }

        public static string GetString549()
        {
            return StringCache[549] ?? DecodeString(549, 9211, 26);
        }

        public static string GetString550()
        {
            return StringCache[550] ?? DecodeString(550, 9237, 40);
        }

        public static string GetString551()
        {
            return StringCache[551] ?? DecodeString(551, 9277, 20);
        }

        public static string GetString552()
        {
            return StringCache[552] ?? DecodeString(552, 9297, 7);
        }

        public static string GetString553()
        {
            return StringCache[553] ?? DecodeString(553, 9304, 5);
        }

        public static string GetString554()
        {
            return StringCache[554] ?? DecodeString(554, 9309, 23);
        }

        public static string GetString555()
        {
            return StringCache[555] ?? DecodeString(555, 9332, 13);
        }

        public static string GetString556()
        {
            return StringCache[556] ?? DecodeString(556, 9345, 16);
        }

        public static string GetString557()
        {
            return StringCache[557] ?? DecodeString(557, 9361, 17);
        }

        public static string GetString558()
        {
            return StringCache[558] ?? DecodeString(558, 9378, 3);
        }

        public static string GetString559()
        {
            return StringCache[559] ?? DecodeString(559, 9381, 16);
        }

        public static string GetString560()
        {
            return StringCache[560] ?? DecodeString(560, 9397, 8);
        }

        public static string GetString561()
        {
            return StringCache[561] ?? DecodeString(561, 9405, 45);
        }

        public static string GetString562()
        {
            return StringCache[562] ?? DecodeString(562, 9450, 22);
        }

        public static string GetString563()
        {
            return StringCache[563] ?? DecodeString(563, 9472, 13);
        }

        public static string GetString564()
        {
            return StringCache[564] ?? DecodeString(564, 9485, 25);
        }

        public static string GetString565()
        {
            return StringCache[565] ?? DecodeString(565, 9510, 25);
        }

        public static string GetString566()
        {
            return StringCache[566] ?? DecodeString(566, 9535, 17);
        }

        public static string GetString567()
        {
            return StringCache[567] ?? DecodeString(567, 9552, 18);
        }

        public static string GetString568()
        {
            return StringCache[568] ?? DecodeString(568, 9570, 18);
        }

        public static string GetString569()
        {
            return StringCache[569] ?? DecodeString(569, 9588, 12);
        }

        public static string GetString570()
        {
            return StringCache[570] ?? DecodeString(570, 9600, 20);
        }

        public static string GetString571()
        {
            return StringCache[571] ?? DecodeString(571, 9620, 15);
        }

        public static string GetString572()
        {
            return StringCache[572] ?? DecodeString(572, 9635, 21);
        }

        public static string GetString573()
        {
            return StringCache[573] ?? DecodeString(573, 9656, 17);
        }

        public static string GetString574()
        {
            return StringCache[574] ?? DecodeString(574, 9673, 16);
        }

        public static string GetString575()
        {
            return StringCache[575] ?? DecodeString(575, 9689, 15);
        }

        public static string GetString576()
        {
            return StringCache[576] ?? DecodeString(576, 9704, 15);
        }

        public static string GetString577()
        {
            return StringCache[577] ?? DecodeString(577, 9719, 16);
        }

        public static string GetString578()
        {
            return StringCache[578] ?? DecodeString(578, 9735, 21);
        }

        public static string GetString579()
        {
            return StringCache[579] ?? DecodeString(579, 9756, 21);
        }

        public static string GetString580()
        {
            return StringCache[580] ?? DecodeString(580, 9777, 21);
        }

        public static string GetString581()
        {
            return StringCache[581] ?? DecodeString(581, 9798, 17);
        }

        public static string GetString582()
        {
            return StringCache[582] ?? DecodeString(582, 9815, 17);
        }

        public static string GetString583()
        {
            return StringCache[583] ?? DecodeString(583, 9832, 2);
        }

        public static string GetString584()
        {
            return StringCache[584] ?? DecodeString(584, 9834, 14);
        }

        public static string GetString585()
        {
            return StringCache[585] ?? DecodeString(585, 9848, 14);
        }

        public static string GetString586()
        {
            return StringCache[586] ?? DecodeString(586, 9862, 11);
        }

        public static string GetString587()
        {
            return StringCache[587] ?? DecodeString(587, 9873, 11);
        }

        public static string GetString588()
        {
            return StringCache[588] ?? DecodeString(588, 9884, 6);
        }

        public static string GetString589()
        {
            return StringCache[589] ?? DecodeString(589, 9890, 6);
        }

        public static string GetString590()
        {
            return StringCache[590] ?? DecodeString(590, 9896, 11);
        }

        public static string GetString591()
        {
            return StringCache[591] ?? DecodeString(591, 9907, 14);
        }

        public static string GetString592()
        {
            return StringCache[592] ?? DecodeString(592, 9921, 2);
        }

        public static string GetString593()
        {
            return StringCache[593] ?? DecodeString(593, 9923, 6);
        }

        public static string GetString594()
        {
            return StringCache[594] ?? DecodeString(594, 9929, 41);
        }

        public static string GetString595()
        {
            return StringCache[595] ?? DecodeString(595, 9970, 21);
        }

        public static string GetString596()
        {
            return StringCache[596] ?? DecodeString(596, 9991, 21);
        }

        public static string GetString597()
        {
            return StringCache[597] ?? DecodeString(597, 10012, 7);
        }

        public static string GetString598()
        {
            return StringCache[598] ?? DecodeString(598, 10019, 7);
        }

        public static string GetString599()
        {
            return StringCache[599] ?? DecodeString(599, 10026, 7);
        }

        public static string GetString600()
        {
            return StringCache[600] ?? DecodeString(600, 10033, 7);
        }

        public static string GetString601()
        {
            return StringCache[601] ?? DecodeString(601, 10040, 7);
        }

        public static string GetString602()
        {
            return StringCache[602] ?? DecodeString(602, 10047, 7);
        }

        public static string GetString603()
        {
            return StringCache[603] ?? DecodeString(603, 10054, 7);
        }

        public static string GetString604()
        {
            return StringCache[604] ?? DecodeString(604, 10061, 7);
        }

        public static string GetString605()
        {
            return StringCache[605] ?? DecodeString(605, 10068, 7);
        }

        public static string GetString606()
        {
            return StringCache[606] ?? DecodeString(606, 10075, 7);
        }

        public static string GetString607()
        {
            return StringCache[607] ?? DecodeString(607, 10082, 7);
        }

        public static string GetString608()
        {
            return StringCache[608] ?? DecodeString(608, 10089, 7);
        }

        public static string GetString609()
        {
            return StringCache[609] ?? DecodeString(609, 10096, 7);
        }

        public static string GetString610()
        {
            return StringCache[610] ?? DecodeString(610, 10103, 7);
        }

        public static string GetString611()
        {
            return StringCache[611] ?? DecodeString(611, 10110, 5);
        }

        public static string GetString612()
        {
            return StringCache[612] ?? DecodeString(612, 10115, 15);
        }

        public static string GetString613()
        {
            return StringCache[613] ?? DecodeString(613, 10130, 16);
        }

        public static string GetString614()
        {
            return StringCache[614] ?? DecodeString(614, 10146, 17);
        }

        public static string GetString615()
        {
            return StringCache[615] ?? DecodeString(615, 10163, 13);
        }

        public static string GetString616()
        {
            return StringCache[616] ?? DecodeString(616, 10176, 6);
        }

        public static string GetString617()
        {
            return StringCache[617] ?? DecodeString(617, 10182, 22);
        }

        public static string GetString618()
        {
            return StringCache[618] ?? DecodeString(618, 10204, 21);
        }

        public static string GetString619()
        {
            return StringCache[619] ?? DecodeString(619, 10225, 20);
        }

        public static string GetString620()
        {
            return StringCache[620] ?? DecodeString(620, 10245, 21);
        }

        public static string GetString621()
        {
            return StringCache[621] ?? DecodeString(621, 10266, 23);
        }

        public static string GetString622()
        {
            return StringCache[622] ?? DecodeString(622, 10289, 23);
        }

        public static string GetString623()
        {
            return StringCache[623] ?? DecodeString(623, 10312, 27);
        }

        public static string GetString624()
        {
            return StringCache[624] ?? DecodeString(624, 10339, 21);
        }

        public static string GetString625()
        {
            return StringCache[625] ?? DecodeString(625, 10360, 14);
        }

        public static string GetString626()
        {
            return StringCache[626] ?? DecodeString(626, 10374, 15);
        }

        public static string GetString627()
        {
            return StringCache[627] ?? DecodeString(627, 10389, 14);
        }

        public static string GetString628()
        {
            return StringCache[628] ?? DecodeString(628, 10403, 19);
        }

        public static string GetString629()
        {
            return StringCache[629] ?? DecodeString(629, 10422, 16);
        }

        public static string GetString630()
        {
            return StringCache[630] ?? DecodeString(630, 10438, 19);
        }

        public static string GetString631()
        {
            return StringCache[631] ?? DecodeString(631, 10457, 14);
        }

        public static string GetString632()
        {
            return StringCache[632] ?? DecodeString(632, 10471, 21);
        }

        public static string GetString633()
        {
            return StringCache[633] ?? DecodeString(633, 10492, 15);
        }

        public static string GetString634()
        {
            return StringCache[634] ?? DecodeString(634, 10507, 17);
        }

        public static string GetString635()
        {
            return StringCache[635] ?? DecodeString(635, 10524, 15);
        }

        public static string GetString636()
        {
            return StringCache[636] ?? DecodeString(636, 10539, 15);
        }

        public static string GetString637()
        {
            return StringCache[637] ?? DecodeString(637, 10554, 14);
        }

        public static string GetString638()
        {
            return StringCache[638] ?? DecodeString(638, 10568, 19);
        }

        public static string GetString639()
        {
            return StringCache[639] ?? DecodeString(639, 10587, 21);
        }

        public static string GetString640()
        {
            return StringCache[640] ?? DecodeString(640, 10608, 18);
        }

        public static string GetString641()
        {
            return StringCache[641] ?? DecodeString(641, 10626, 16);
        }

        public static string GetString642()
        {
            return StringCache[642] ?? DecodeString(642, 10642, 12);
        }

        public static string GetString643()
        {
            return StringCache[643] ?? DecodeString(643, 10654, 16);
        }

        public static string GetString644()
        {
            return StringCache[644] ?? DecodeString(644, 10670, 24);
        }

        public static string GetString645()
        {
            return StringCache[645] ?? DecodeString(645, 10694, 28);
        }

        public static string GetString646()
        {
            return StringCache[646] ?? DecodeString(646, 10722, 32);
        }

        public static string GetString647()
        {
            return StringCache[647] ?? DecodeString(647, 10754, 32);
        }

        public static string GetString648()
        {
            return StringCache[648] ?? DecodeString(648, 10786, 15);
        }

        public static string GetString649()
        {
            return StringCache[649] ?? DecodeString(649, 10801, 16);
        }

        public static string GetString650()
        {
            return StringCache[650] ?? DecodeString(650, 10817, 16);
        }

        public static string GetString651()
        {
            return StringCache[651] ?? DecodeString(651, 10833, 21);
        }

        public static string GetString652()
        {
            return StringCache[652] ?? DecodeString(652, 10854, 14);
        }

        public static string GetString653()
        {
            return StringCache[653] ?? DecodeString(653, 10868, 14);
        }

        public static string GetString654()
        {
            return StringCache[654] ?? DecodeString(654, 10882, 8);
        }

        public static string GetString655()
        {
            return StringCache[655] ?? DecodeString(655, 10890, 14);
        }

        public static string GetString656()
        {
            return StringCache[656] ?? DecodeString(656, 10904, 8);
        }

        public static string GetString657()
        {
            return StringCache[657] ?? DecodeString(657, 10912, 15);
        }

        public static string GetString658()
        {
            return StringCache[658] ?? DecodeString(658, 10927, 16);
        }

        public static string GetString659()
        {
            return StringCache[659] ?? DecodeString(659, 10943, 18);
        }

        public static string GetString660()
        {
            return StringCache[660] ?? DecodeString(660, 10961, 14);
        }

        public static string GetString661()
        {
            return StringCache[661] ?? DecodeString(661, 10975, 20);
        }

        public static string GetString662()
        {
            return StringCache[662] ?? DecodeString(662, 10995, 20);
        }

        public static string GetString663()
        {
            return StringCache[663] ?? DecodeString(663, 11015, 22);
        }

        public static string GetString664()
        {
            return StringCache[664] ?? DecodeString(664, 11037, 21);
        }

        public static string GetString665()
        {
            return StringCache[665] ?? DecodeString(665, 11058, 21);
        }

        public static string GetString666()
        {
            return StringCache[666] ?? DecodeString(666, 11079, 20);
        }

        public static string GetString667()
        {
            return StringCache[667] ?? DecodeString(667, 11099, 22);
        }

        public static string GetString668()
        {
            return StringCache[668] ?? DecodeString(668, 11121, 22);
        }

        public static string GetString669()
        {
            return StringCache[669] ?? DecodeString(669, 11143, 14);
        }

        public static string GetString670()
        {
            return StringCache[670] ?? DecodeString(670, 11157, 18);
        }

        public static string GetString671()
        {
            return StringCache[671] ?? DecodeString(671, 11175, 18);
        }

        public static string GetString672()
        {
            return StringCache[672] ?? DecodeString(672, 11193, 14);
        }

        public static string GetString673()
        {
            return StringCache[673] ?? DecodeString(673, 11207, 11);
        }

        public static string GetString674()
        {
            return StringCache[674] ?? DecodeString(674, 11218, 17);
        }

        public static string GetString675()
        {
            return StringCache[675] ?? DecodeString(675, 11235, 18);
        }

        public static string GetString676()
        {
            return StringCache[676] ?? DecodeString(676, 11253, 17);
        }

        public static string GetString677()
        {
            return StringCache[677] ?? DecodeString(677, 11270, 16);
        }

        public static string GetString678()
        {
            return StringCache[678] ?? DecodeString(678, 11286, 16);
        }

        public static string GetString679()
        {
            return StringCache[679] ?? DecodeString(679, 11302, 19);
        }

        public static string GetString680()
        {
            return StringCache[680] ?? DecodeString(680, 11321, 22);
        }

        public static string GetString681()
        {
            return StringCache[681] ?? DecodeString(681, 11343, 19);
        }

        public static string GetString682()
        {
            return StringCache[682] ?? DecodeString(682, 11362, 15);
        }

        public static string GetString683()
        {
            return StringCache[683] ?? DecodeString(683, 11377, 26);
        }

        public static string GetString684()
        {
            return StringCache[684] ?? DecodeString(684, 11403, 20);
        }

        public static string GetString685()
        {
            return StringCache[685] ?? DecodeString(685, 11423, 21);
        }

        public static string GetString686()
        {
            return StringCache[686] ?? DecodeString(686, 11444, 30);
        }

        public static string GetString687()
        {
            return StringCache[687] ?? DecodeString(687, 11474, 25);
        }

        public static string GetString688()
        {
            return StringCache[688] ?? DecodeString(688, 11499, 37);
        }

        public static string GetString689()
        {
            return StringCache[689] ?? DecodeString(689, 11536, 17);
        }

        public static string GetString690()
        {
            return StringCache[690] ?? DecodeString(690, 11553, 17);
        }

        public static string GetString691()
        {
            return StringCache[691] ?? DecodeString(691, 11570, 13);
        }

        public static string GetString692()
        {
            return StringCache[692] ?? DecodeString(692, 11583, 16);
        }

        public static string GetString693()
        {
            return StringCache[693] ?? DecodeString(693, 11599, 9);
        }

        public static string GetString694()
        {
            return StringCache[694] ?? DecodeString(694, 11608, 17);
        }

        public static string GetString695()
        {
            return StringCache[695] ?? DecodeString(695, 11625, 16);
        }

        public static string GetString696()
        {
            return StringCache[696] ?? DecodeString(696, 11641, 13);
        }

        public static string GetString697()
        {
            return StringCache[697] ?? DecodeString(697, 11654, 14);
        }

        public static string GetString698()
        {
            return StringCache[698] ?? DecodeString(698, 11668, 18);
        }

        public static string GetString699()
        {
            return StringCache[699] ?? DecodeString(699, 11686, 16);
        }

        public static string GetString700()
        {
            return StringCache[700] ?? DecodeString(700, 11702, 16);
        }

        public static string GetString701()
        {
            return StringCache[701] ?? DecodeString(701, 11718, 17);
        }

        public static string GetString702()
        {
            return StringCache[702] ?? DecodeString(702, 11735, 19);
        }

        public static string GetString703()
        {
            return StringCache[703] ?? DecodeString(703, 11754, 25);
        }

        public static string GetString704()
        {
            return StringCache[704] ?? DecodeString(704, 11779, 21);
        }

        public static string GetString705()
        {
            return StringCache[705] ?? DecodeString(705, 11800, 22);
        }

        public static string GetString706()
        {
            return StringCache[706] ?? DecodeString(706, 11822, 14);
        }

        public static string GetString707()
        {
            return StringCache[707] ?? DecodeString(707, 11836, 20);
        }

        public static string GetString708()
        {
            return StringCache[708] ?? DecodeString(708, 11856, 23);
        }

        public static string GetString709()
        {
            return StringCache[709] ?? DecodeString(709, 11879, 21);
        }

        public static string GetString710()
        {
            return StringCache[710] ?? DecodeString(710, 11900, 17);
        }

        public static string GetString711()
        {
            return StringCache[711] ?? DecodeString(711, 11917, 26);
        }

        public static string GetString712()
        {
            return StringCache[712] ?? DecodeString(712, 11943, 29);
        }

        public static string GetString713()
        {
            return StringCache[713] ?? DecodeString(713, 11972, 28);
        }

        public static string GetString714()
        {
            return StringCache[714] ?? DecodeString(714, 12000, 20);
        }

        public static string GetString715()
        {
            return StringCache[715] ?? DecodeString(715, 12020, 17);
        }

        public static string GetString716()
        {
            return StringCache[716] ?? DecodeString(716, 12037, 20);
        }

        public static string GetString717()
        {
            return StringCache[717] ?? DecodeString(717, 12057, 23);
        }

        public static string GetString718()
        {
            return StringCache[718] ?? DecodeString(718, 12080, 19);
        }

        public static string GetString719()
        {
            return StringCache[719] ?? DecodeString(719, 12099, 24);
        }

        public static string GetString720()
        {
            return StringCache[720] ?? DecodeString(720, 12123, 21);
        }

        public static string GetString721()
        {
            return StringCache[721] ?? DecodeString(721, 12144, 22);
        }

        public static string GetString722()
        {
            return StringCache[722] ?? DecodeString(722, 12166, 22);
        }

        public static string GetString723()
        {
            return StringCache[723] ?? DecodeString(723, 12188, 20);
        }

        public static string GetString724()
        {
            return StringCache[724] ?? DecodeString(724, 12208, 21);
        }

        public static string GetString725()
        {
            return StringCache[725] ?? DecodeString(725, 12229, 20);
        }

        public static string GetString726()
        {
            return StringCache[726] ?? DecodeString(726, 12249, 20);
        }

        public static string GetString727()
        {
            return StringCache[727] ?? DecodeString(727, 12269, 9);
        }

        public static string GetString728()
        {
            return StringCache[728] ?? DecodeString(728, 12278, 20);
        }

        public static string GetString729()
        {
            return StringCache[729] ?? DecodeString(729, 12298, 25);
        }

        public static string GetString730()
        {
            return StringCache[730] ?? DecodeString(730, 12323, 20);
        }

        public static string GetString731()
        {
            return StringCache[731] ?? DecodeString(731, 12343, 16);
        }

        public static string GetString732()
        {
            return StringCache[732] ?? DecodeString(732, 12359, 23);
        }

        public static string GetString733()
        {
            return StringCache[733] ?? DecodeString(733, 12382, 29);
        }

        public static string GetString734()
        {
            return StringCache[734] ?? DecodeString(734, 12411, 20);
        }

        public static string GetString735()
        {
            return StringCache[735] ?? DecodeString(735, 12431, 14);
        }

        public static string GetString736()
        {
            return StringCache[736] ?? DecodeString(736, 12445, 23);
        }

        public static string GetString737()
        {
            return StringCache[737] ?? DecodeString(737, 12468, 24);
        }

        public static string GetString738()
        {
            return StringCache[738] ?? DecodeString(738, 12492, 24);
        }

        public static string GetString739()
        {
            return StringCache[739] ?? DecodeString(739, 12516, 21);
        }

        public static string GetString740()
        {
            return StringCache[740] ?? DecodeString(740, 12537, 20);
        }

        public static string GetString741()
        {
            return StringCache[741] ?? DecodeString(741, 12557, 23);
        }

        public static string GetString742()
        {
            return StringCache[742] ?? DecodeString(742, 12580, 27);
        }

        public static string GetString743()
        {
            return StringCache[743] ?? DecodeString(743, 12607, 26);
        }

        public static string GetString744()
        {
            return StringCache[744] ?? DecodeString(744, 12633, 17);
        }

        public static string GetString745()
        {
            return StringCache[745] ?? DecodeString(745, 12650, 16);
        }

        public static string GetString746()
        {
            return StringCache[746] ?? DecodeString(746, 12666, 22);
        }

        public static string GetString747()
        {
            return StringCache[747] ?? DecodeString(747, 12688, 12);
        }

        public static string GetString748()
        {
            return StringCache[748] ?? DecodeString(748, 12700, 6);
        }
    }
}
