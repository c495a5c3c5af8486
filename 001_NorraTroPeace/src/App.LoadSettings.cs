/*
 * Copies settings from a loaded XML document into static members of Defaults,
 * VelraVan.Code.Constants and VelraVan.Code.Utilities, which the rest of the app reads.
 * LoadSettings works through one long fixed sequence, reading each key through the ReadXmlSetting
 * overloads and calling SaveXmlSetting with other keys in between. It then takes two values from
 * VelraVan.Code.Utilities.GetSettings, sends a MessagingCenter message, and reports success as a
 * bool. ApplyPrayerInterval is separate: it looks for one matching element, stores an integer
 * attribute of it in Defaults.Pi, and only then calls StartAlarmTask. Both methods log any
 * exception instead of passing it on.
 */
using Plugin.FirebasePushNotification;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using NorraTro.Peace.Code;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace
{
	public partial class App : Application
	{
		/// <summary>
		/// Returns true only when every read, every SaveXmlSetting call and both GetSettings
		/// conversions finish without throwing. If any step throws, the exception is logged and
		/// false is returned. Assignments made before the failing step stay in place, and every
		/// field after it keeps the value it had before the call, so a false result can leave a mix
		/// of new and old settings.
		/// </summary>
		private static bool LoadSettings(XDocument v)
		{
			// One try covers the whole sequence, so the order of the lines below decides which
			// settings still get applied when a later line throws. Moving a line up or down
			// changes how much is applied on failure.
			try
			{
				// Each line passes the member's current value as defaultValue and writes the
				// result back to the same member. Whatever fallback the reader returns is
				// therefore the value the member already had. The compiler picks the overload from
				// the member's declared type: a bool member goes to ReadXmlBool, an int member to
				// ReadXmlInt and a string member to ReadXmlString.
				Defaults.Pl = ReadXmlSetting(v, Localization.StringTable.GetString314(), Defaults.Pl);
				Defaults.PM = ReadXmlSetting(v, Localization.StringTable.GetString315(), Defaults.PM);
				Defaults.Pm = ReadXmlSetting(v, Localization.StringTable.GetString316(), Defaults.Pm);
				// These targets are written through calls rather than assignment. The
				// zero-argument call supplies the current value as the fallback, and the result
				// goes into the one-argument call. The same shape is used for the other targets
				// handled this way below.
				VelraVan.Code.Constants.a(ReadXmlSetting(v, Localization.StringTable.GetString317(), VelraVan.Code.Constants.a()));
				VelraVan.Code.Constants.B(ReadXmlSetting(v, Localization.StringTable.GetString318(), VelraVan.Code.Constants.B()));
				VelraVan.Code.Constants.b(ReadXmlSetting(v, Localization.StringTable.GetString319(), VelraVan.Code.Constants.b()));
				VelraVan.Code.Constants.C(ReadXmlSetting(v, Localization.StringTable.GetString320(), VelraVan.Code.Constants.C()));
				VelraVan.Code.Constants.c(ReadXmlSetting(v, Localization.StringTable.GetString321(), VelraVan.Code.Constants.c()));

				// These calls take only the document and a key, with no value. They run at this
				// point in the sequence, so a throw from any of them also skips every read below
				// and makes the method return false.
				SaveXmlSetting(v, Localization.StringTable.GetString322());
				SaveXmlSetting(v, Localization.StringTable.GetString323());
				SaveXmlSetting(v, Localization.StringTable.GetString324());
				SaveXmlSetting(v, Localization.StringTable.GetString325());
				SaveXmlSetting(v, Localization.StringTable.GetString326());

				// Each line below is independent of the others and pairs one key from the string
				// table with one member. To add a setting, add a line with its key and target.
				// Only bool, int and string overloads of ReadXmlSetting are declared here, so a
				// member of any other type needs a new overload first.
				Defaults.op = ReadXmlSetting(v, Localization.StringTable.GetString327(), Defaults.op);
				Defaults.oQ = ReadXmlSetting(v, Localization.StringTable.GetString328(), Defaults.oQ);
				Defaults.Pr = ReadXmlSetting(v, Localization.StringTable.GetString329(), Defaults.Pr);
				Defaults.AppLinkMarket = ReadXmlSetting(v, Localization.StringTable.GetString330(), Defaults.AppLinkMarket);
				Defaults.AppLinkMarketWeb = ReadXmlSetting(v, Localization.StringTable.GetString331(), Defaults.AppLinkMarketWeb);
				Defaults.Ps = ReadXmlSetting(v, Localization.StringTable.GetString332(), Defaults.Ps);
				Defaults.PT = ReadXmlSetting(v, Localization.StringTable.GetString333(), Defaults.PT);
				Defaults.Pt = ReadXmlSetting(v, Localization.StringTable.GetString334(), Defaults.Pt);
				Defaults.PU = ReadXmlSetting(v, Localization.StringTable.GetString335(), Defaults.PU);
				Defaults.PS = ReadXmlSetting(v, Localization.StringTable.GetString336(), Defaults.PS);
				Defaults.Pw = ReadXmlSetting(v, Localization.StringTable.GetString337(), Defaults.Pw);
				Defaults.PX = ReadXmlSetting(v, Localization.StringTable.GetString338(), Defaults.PX);
				Defaults.Px = ReadXmlSetting(v, Localization.StringTable.GetString339(), Defaults.Px);
				Defaults.PY = ReadXmlSetting(v, Localization.StringTable.GetString340(), Defaults.PY);
				Defaults.PV = ReadXmlSetting(v, Localization.StringTable.GetString341(), Defaults.PV);
				Defaults.Py = ReadXmlSetting(v, Localization.StringTable.GetString342(), Defaults.Py);
				Defaults.PZ = ReadXmlSetting(v, Localization.StringTable.GetString343(), Defaults.PZ);
				Defaults.oi = ReadXmlSetting(v, Localization.StringTable.GetString344(), Defaults.oi);
				Defaults.pc = ReadXmlSetting(v, Localization.StringTable.GetString345(), Defaults.pc);
				Defaults.pD = ReadXmlSetting(v, Localization.StringTable.GetString346(), Defaults.pD);
				Defaults.pd = ReadXmlSetting(v, Localization.StringTable.GetString347(), Defaults.pd);
				Defaults.pE = ReadXmlSetting(v, Localization.StringTable.GetString348(), Defaults.pE);
				Defaults.pe = ReadXmlSetting(v, Localization.StringTable.GetString349(), Defaults.pe);
				Defaults.pF = ReadXmlSetting(v, Localization.StringTable.GetString350(), Defaults.pF);
				Defaults.pf = ReadXmlSetting(v, Localization.StringTable.GetString351(), Defaults.pf);
				Defaults.ph = ReadXmlSetting(v, Localization.StringTable.GetString352(), Defaults.ph);
				Defaults.pI = ReadXmlSetting(v, Localization.StringTable.GetString353(), Defaults.pI);
				Defaults.pB = ReadXmlSetting(v, Localization.StringTable.GetString354(), Defaults.pB);
				Defaults.pb = ReadXmlSetting(v, Localization.StringTable.GetString355(), Defaults.pb);
				Defaults.pC = ReadXmlSetting(v, Localization.StringTable.GetString356(), Defaults.pC);
				Defaults.pR = ReadXmlSetting(v, Localization.StringTable.GetString357(), Defaults.pR);
				Defaults.pr = ReadXmlSetting(v, Localization.StringTable.GetString358(), Defaults.pr);
				Defaults.pS = ReadXmlSetting(v, Localization.StringTable.GetString359(), Defaults.pS);
				Defaults.po = ReadXmlSetting(v, Localization.StringTable.GetString360(), Defaults.po);
				Defaults.pP = ReadXmlSetting(v, Localization.StringTable.GetString361(), Defaults.pP);
				Defaults.pz = ReadXmlSetting(v, Localization.StringTable.GetString362(), Defaults.pz);
				Defaults.QA = ReadXmlSetting(v, Localization.StringTable.GetString363(), Defaults.QA);
				Defaults.ps = ReadXmlSetting(v, Localization.StringTable.GetString364(), Defaults.ps);
				Defaults.pt = ReadXmlSetting(v, Localization.StringTable.GetString365(), Defaults.pt);
				Defaults.pu = ReadXmlSetting(v, Localization.StringTable.GetString366(), Defaults.pu);
				Defaults.pT = ReadXmlSetting(v, Localization.StringTable.GetString367(), Defaults.pT);
				Defaults.pU = ReadXmlSetting(v, Localization.StringTable.GetString368(), Defaults.pU);
				Defaults.pV = ReadXmlSetting(v, Localization.StringTable.GetString369(), Defaults.pV);
				Defaults.Pu = ReadXmlSetting(v, Localization.StringTable.GetString370(), Defaults.Pu);
				Defaults.pZ = ReadXmlSetting(v, Localization.StringTable.GetString371(), Defaults.pZ);
				Defaults.py = ReadXmlSetting(v, Localization.StringTable.GetString372(), Defaults.py);
				Defaults.UnhandledExceptionMsg = ReadXmlSetting(v, Localization.StringTable.GetString373(), Defaults.UnhandledExceptionMsg);
				Defaults.PQ = ReadXmlSetting(v, Localization.StringTable.GetString374(), Defaults.PQ);
				Defaults.Pq = ReadXmlSetting(v, Localization.StringTable.GetString375(), Defaults.Pq);
				Defaults.QB = ReadXmlSetting(v, Localization.StringTable.GetString376(), Defaults.QB);
				Defaults.qb = ReadXmlSetting(v, Localization.StringTable.GetString377(), Defaults.qb);
				Defaults.qC = ReadXmlSetting(v, Localization.StringTable.GetString378(), Defaults.qC);
				Defaults.qc = ReadXmlSetting(v, Localization.StringTable.GetString379(), Defaults.qc);
				Defaults.qD = ReadXmlSetting(v, Localization.StringTable.GetString380(), Defaults.qD);
				Defaults.qd = ReadXmlSetting(v, Localization.StringTable.GetString381(), Defaults.qd);
				Defaults.qE = ReadXmlSetting(v, Localization.StringTable.GetString382(), Defaults.qE);
				// Static members of other classes follow the same pattern as Defaults. Each one's
				// own current value is its fallback.
				VelraVan.Code.Constants.o = ReadXmlSetting(v, Localization.StringTable.GetString383(), VelraVan.Code.Constants.o);
				Defaults.qg = ReadXmlSetting(v, Localization.StringTable.GetString384(), Defaults.qg);
				Defaults.qH = ReadXmlSetting(v, Localization.StringTable.GetString385(), Defaults.qH);
				Defaults.qe = ReadXmlSetting(v, Localization.StringTable.GetString386(), Defaults.qe);
				Defaults.ql = ReadXmlSetting(v, Localization.StringTable.GetString387(), Defaults.ql);
				Defaults.qM = ReadXmlSetting(v, Localization.StringTable.GetString388(), Defaults.qM);
				VelraVan.Code.Constants.HelpPermissionLink = ReadXmlSetting(v, Localization.StringTable.GetString389(), VelraVan.Code.Constants.HelpPermissionLink);
				Defaults.Pn = ReadXmlSetting(v, Localization.StringTable.GetString390(), Defaults.Pn);
				VelraVan.Code.Constants.H = ReadXmlSetting(v, Localization.StringTable.GetString391(), VelraVan.Code.Constants.H);
				VelraVan.Code.Constants.L = ReadXmlSetting(v, Localization.StringTable.GetString392(), VelraVan.Code.Constants.L);
				VelraVan.Code.Constants.l = ReadXmlSetting(v, Localization.StringTable.GetString393(), VelraVan.Code.Constants.l);
				VelraVan.Code.Constants.M = ReadXmlSetting(v, Localization.StringTable.GetString394(), VelraVan.Code.Constants.M);
				VelraVan.Code.Constants.m = ReadXmlSetting(v, Localization.StringTable.GetString395(), VelraVan.Code.Constants.m);
				VelraVan.Code.Constants.n = ReadXmlSetting(v, Localization.StringTable.GetString396(), VelraVan.Code.Constants.n);
				VelraVan.Code.Constants.O = ReadXmlSetting(v, Localization.StringTable.GetString397(), VelraVan.Code.Constants.O);
				Defaults.Qs = ReadXmlSetting(v, Localization.StringTable.GetString398(), Defaults.Qs);
				Defaults.QT = ReadXmlSetting(v, Localization.StringTable.GetString399(), Defaults.QT);
				Defaults.Qt = ReadXmlSetting(v, Localization.StringTable.GetString400(), Defaults.Qt);
				Defaults.QU = ReadXmlSetting(v, Localization.StringTable.GetString401(), Defaults.QU);
				Defaults.qP = ReadXmlSetting(v, Localization.StringTable.GetString402(), Defaults.qP);
				Defaults.qp = ReadXmlSetting(v, Localization.StringTable.GetString403(), Defaults.qp);
				Defaults.PO = ReadXmlSetting(v, Localization.StringTable.GetString404(), Defaults.PO);
				Defaults.Po = ReadXmlSetting(v, Localization.StringTable.GetString405(), Defaults.Po);
				Defaults.pv = ReadXmlSetting(v, Localization.StringTable.GetString406(), Defaults.pv);
				Defaults.pW = ReadXmlSetting(v, Localization.StringTable.GetString407(), Defaults.pW);
				Defaults.pw = ReadXmlSetting(v, Localization.StringTable.GetString408(), Defaults.pw);
				Defaults.pX = ReadXmlSetting(v, Localization.StringTable.GetString409(), Defaults.pX);
				Defaults.NotificationTitle = ReadXmlSetting(v, Localization.StringTable.GetString410(), Defaults.NotificationTitle);
				Defaults.NotificationTitleAzkaar = ReadXmlSetting(v, Localization.StringTable.GetString411(), Defaults.NotificationTitleAzkaar);
				Defaults.qT = ReadXmlSetting(v, Localization.StringTable.GetString412(), Defaults.qT);
				VelraVan.Code.Constants.A(ReadXmlSetting(v, Localization.StringTable.GetString413(), VelraVan.Code.Constants.A()));
				VelraVan.Code.Constants.LiveUrlPeace = ReadXmlSetting(v, Localization.StringTable.GetString414(), VelraVan.Code.Constants.LiveUrlPeace);

				Defaults.Pz = ReadXmlSetting(v, Localization.StringTable.GetString415(), Defaults.Pz);
				Defaults.pA = ReadXmlSetting(v, Localization.StringTable.GetString416(), Defaults.pA);
				Defaults.pa = ReadXmlSetting(v, Localization.StringTable.GetString417(), Defaults.pa);
				Defaults.oH = ReadXmlSetting(v, Localization.StringTable.GetString418(), Defaults.oH);

				// These two targets are static members of VelraVan.Code.Utilities, which is a
				// separate class from the Utilities used for logging in the catch block below.
				VelraVan.Code.Utilities.KeepAlive = ReadXmlSetting(v, Localization.StringTable.GetString419(), VelraVan.Code.Utilities.KeepAlive);
				VelraVan.Code.Utilities.CheckLiveDirectEnabled = ReadXmlSetting(v, Localization.StringTable.GetString420(), VelraVan.Code.Utilities.CheckLiveDirectEnabled);
				Defaults.oo = ReadXmlSetting(v, Localization.StringTable.GetString421(), Defaults.oo);
				Defaults.oP = ReadXmlSetting(v, Localization.StringTable.GetString422(), Defaults.oP);
				Defaults.Ql = ReadXmlSetting(v, Localization.StringTable.GetString423(), Defaults.Ql);
				Defaults.QM = ReadXmlSetting(v, Localization.StringTable.GetString424(), Defaults.QM);
				Defaults.Qm = ReadXmlSetting(v, Localization.StringTable.GetString425(), Defaults.Qm);
				Defaults.QN = ReadXmlSetting(v, Localization.StringTable.GetString426(), Defaults.QN);
				Defaults.Qn = ReadXmlSetting(v, Localization.StringTable.GetString427(), Defaults.Qn);
				Defaults.Pk = ReadXmlSetting(v, Localization.StringTable.GetString428(), Defaults.Pk);
				Defaults.UseJustifiedAyatText = ReadXmlSetting(v, Localization.StringTable.GetString429(), Defaults.UseJustifiedAyatText);
				Defaults.EnableJustifiedText = ReadXmlSetting(v, Localization.StringTable.GetString430(), Defaults.EnableJustifiedText);
				Defaults.Qo = ReadXmlSetting(v, Localization.StringTable.GetString431(), Defaults.Qo);
				Defaults.PL = ReadXmlSetting(v, Localization.StringTable.GetString432(), Defaults.PL);
				Defaults.UnhandledExceptionMsgShow = ReadXmlSetting(v, Localization.StringTable.GetString433(), Defaults.UnhandledExceptionMsgShow);
				Defaults.Pj = ReadXmlSetting(v, Localization.StringTable.GetString434(), Defaults.Pj);
				Defaults.PK = ReadXmlSetting(v, Localization.StringTable.GetString435(), Defaults.PK);

				// This key comes from GetString144 rather than from the running sequence. A key
				// index does not have to follow line order, because each key is used only with the
				// member on its own line.
				VelraVan.Code.Constants.P = ReadXmlSetting(v, Localization.StringTable.GetString144(), VelraVan.Code.Constants.P);

				Defaults.on = ReadXmlSetting(v, Localization.StringTable.GetString436(), Defaults.on);
				Defaults.oO = ReadXmlSetting(v, Localization.StringTable.GetString437(), Defaults.oO);
				Defaults.Qb = ReadXmlSetting(v, Localization.StringTable.GetString438(), Defaults.Qb);
				Defaults.qf = ReadXmlSetting(v, Localization.StringTable.GetString439(), Defaults.qf);
				Defaults.qh = ReadXmlSetting(v, Localization.StringTable.GetString440(), Defaults.qh);
				Defaults.qI = ReadXmlSetting(v, Localization.StringTable.GetString441(), Defaults.qI);
				Defaults.qm = ReadXmlSetting(v, Localization.StringTable.GetString442(), Defaults.qm);
				VelraVan.Code.Constants.HelpPermissionLinkUseOnline = ReadXmlSetting(v, Localization.StringTable.GetString443(), VelraVan.Code.Constants.HelpPermissionLinkUseOnline);
				Defaults.FixAudioLoad = ReadXmlSetting(v, Localization.StringTable.GetString444(), Defaults.FixAudioLoad);
				Defaults.ob = ReadXmlSetting(v, Localization.StringTable.GetString445(), Defaults.ob);
				Defaults.qn = ReadXmlSetting(v, Localization.StringTable.GetString446(), Defaults.qn);
				Defaults.qo = ReadXmlSetting(v, Localization.StringTable.GetString447(), Defaults.qo);
				Defaults.ShowAudioNotificationActions = ReadXmlSetting(v, Localization.StringTable.GetString448(), Defaults.ShowAudioNotificationActions);
				Defaults.EnableFirebaseNotification = ReadXmlSetting(v, Localization.StringTable.GetString449(), Defaults.EnableFirebaseNotification);
				Defaults.qQ = ReadXmlSetting(v, Localization.StringTable.GetString450(), Defaults.qQ);
				Defaults.qR = ReadXmlSetting(v, Localization.StringTable.GetString451(), Defaults.qR);
				Defaults.qs = ReadXmlSetting(v, Localization.StringTable.GetString452(), Defaults.qs);
				Defaults.px = ReadXmlSetting(v, Localization.StringTable.GetString453(), Defaults.px);
				Defaults.pY = ReadXmlSetting(v, Localization.StringTable.GetString454(), Defaults.pY);
				Defaults.qW = ReadXmlSetting(v, Localization.StringTable.GetString455(), Defaults.qW);
				Defaults.qz = ReadXmlSetting(v, Localization.StringTable.GetString456(), Defaults.qz);
				Defaults.qq = ReadXmlSetting(v, Localization.StringTable.GetString457(), Defaults.qq);
				Defaults.PW = ReadXmlSetting(v, Localization.StringTable.GetString458(), Defaults.PW);
				Defaults.EnableStopAlarm = ReadXmlSetting(v, Localization.StringTable.GetString459(), Defaults.EnableStopAlarm);
				Defaults.EnablePrayerWidgetExact = ReadXmlSetting(v, Localization.StringTable.GetString460(), Defaults.EnablePrayerWidgetExact);
				Defaults.RC = ReadXmlSetting(v, Localization.StringTable.GetString461(), Defaults.RC);
				Defaults.RG = ReadXmlSetting(v, Localization.StringTable.GetString462(), Defaults.RG);
				Defaults.Rg = ReadXmlSetting(v, Localization.StringTable.GetString463(), Defaults.Rg);
				Defaults.RH = ReadXmlSetting(v, Localization.StringTable.GetString464(), Defaults.RH);
				Defaults.Rh = ReadXmlSetting(v, Localization.StringTable.GetString465(), Defaults.Rh);
				Defaults.oh = ReadXmlSetting(v, Localization.StringTable.GetString466(), Defaults.oh);
				Defaults.os = ReadXmlSetting(v, Localization.StringTable.GetString467(), Defaults.os);
				Defaults.oT = ReadXmlSetting(v, Localization.StringTable.GetString468(), Defaults.oT);
				Defaults.ot = ReadXmlSetting(v, Localization.StringTable.GetString469(), Defaults.ot);
				Defaults.oU = ReadXmlSetting(v, Localization.StringTable.GetString470(), Defaults.oU);
				Defaults.ou = ReadXmlSetting(v, Localization.StringTable.GetString471(), Defaults.ou);
				Defaults.oc = ReadXmlSetting(v, Localization.StringTable.GetString472(), Defaults.oc);
				Defaults.oC = ReadXmlSetting(v, Localization.StringTable.GetString473(), Defaults.oC);
				Defaults.Pp = ReadXmlSetting(v, Localization.StringTable.GetString474(), Defaults.Pp);
				Defaults.PP = ReadXmlSetting(v, Localization.StringTable.GetString475(), Defaults.PP);
				Defaults.qa = ReadXmlSetting(v, Localization.StringTable.GetString476(), Defaults.qa);
				Defaults.om = ReadXmlSetting(v, Localization.StringTable.GetString477(), Defaults.om);
				Defaults.oN = ReadXmlSetting(v, Localization.StringTable.GetString478(), Defaults.oN);
				Defaults.qG = ReadXmlSetting(v, Localization.StringTable.GetString479(), Defaults.qG);
				Defaults.oa = ReadXmlSetting(v, Localization.StringTable.GetString480(), Defaults.oa);

				Defaults.SdkEnableScrollFocusEntryCheck = ReadXmlSetting(v, Localization.StringTable.GetString481(), Defaults.SdkEnableScrollFocusEntryCheck);
				// The value read here is stored as is. No range check is done, so a zero or
				// negative number in the document reaches Defaults unchanged, and the same holds
				// for the other seconds and millisecond values read below.
				Defaults.UnbindAudioServiceBindConnectionWaitSecond = ReadXmlSetting(v, Localization.StringTable.GetString482(), Defaults.UnbindAudioServiceBindConnectionWaitSecond);
				Defaults.qN = ReadXmlSetting(v, Localization.StringTable.GetString483(), Defaults.qN);
				Defaults.AudioFixLoadSeconds = ReadXmlSetting(v, Localization.StringTable.GetString484(), Defaults.AudioFixLoadSeconds);

				Defaults.qO = ReadXmlSetting(v, Localization.StringTable.GetString485(), Defaults.qO);
				Defaults.qY = ReadXmlSetting(v, Localization.StringTable.GetString486(), Defaults.qY);
				Defaults.qr = ReadXmlSetting(v, Localization.StringTable.GetString487(), Defaults.qr);
				Defaults.qS = ReadXmlSetting(v, Localization.StringTable.GetString488(), Defaults.qS);
				Defaults.qt = ReadXmlSetting(v, Localization.StringTable.GetString489(), Defaults.qt);

				VelraVan.Code.Constants.N = ReadXmlSetting(v, Localization.StringTable.GetString490(), VelraVan.Code.Constants.N);

				// As with the other numeric reads, the document value replaces the current value
				// without any bounds check.
				VelraVan.Code.Constants.WaitAfterOpenAsyncMilliseconds = ReadXmlSetting(v, Localization.StringTable.GetString491(), VelraVan.Code.Constants.WaitAfterOpenAsyncMilliseconds);

				Defaults.qw = ReadXmlSetting(v, Localization.StringTable.GetString492(), Defaults.qw);
				Defaults.qX = ReadXmlSetting(v, Localization.StringTable.GetString493(), Defaults.qX);
				Defaults.qx = ReadXmlSetting(v, Localization.StringTable.GetString494(), Defaults.qx);

				Defaults.RA = ReadXmlSetting(v, Localization.StringTable.GetString495(), Defaults.RA);
				Defaults.PI = ReadXmlSetting(v, Localization.StringTable.GetString496(), Defaults.PI);
				Defaults.Ra = ReadXmlSetting(v, Localization.StringTable.GetString497(), Defaults.Ra);
				Defaults.RB = ReadXmlSetting(v, Localization.StringTable.GetString498(), Defaults.RB);
				// These millisecond intervals are copied straight from the document and are not
				// compared with each other or with any limit.
				Defaults.PrayerIntervalMillisWidget = ReadXmlSetting(v, Localization.StringTable.GetString499(), Defaults.PrayerIntervalMillisWidget);
				Defaults.PrayerIntervalMillisNotification = ReadXmlSetting(v, Localization.StringTable.GetString500(), Defaults.PrayerIntervalMillisNotification);
				Defaults.PrayerLastAlarmIdleWaitMillis = ReadXmlSetting(v, Localization.StringTable.GetString501(), Defaults.PrayerLastAlarmIdleWaitMillis);
				Defaults.PrayerLastAzanNotificationWaitMillis = ReadXmlSetting(v, Localization.StringTable.GetString502(), Defaults.PrayerLastAzanNotificationWaitMillis);
				Defaults.Rb = ReadXmlSetting(v, Localization.StringTable.GetString503(), Defaults.Rb);

				Defaults.DelayTaskMillisecond = ReadXmlSetting(v, Localization.StringTable.GetString504(), Defaults.DelayTaskMillisecond);

				Defaults.RE = ReadXmlSetting(v, Localization.StringTable.GetString505(), Defaults.RE);
				Defaults.Re = ReadXmlSetting(v, Localization.StringTable.GetString506(), Defaults.Re);
				Defaults.RF = ReadXmlSetting(v, Localization.StringTable.GetString507(), Defaults.RF);
				Defaults.Rf = ReadXmlSetting(v, Localization.StringTable.GetString508(), Defaults.Rf);


				// This read runs before the block of SaveXmlSetting calls that follows it, so it
				// sees the document as it was before those calls.
				Defaults.oI = ReadXmlSetting(v, Localization.StringTable.GetString509(), Defaults.oI);
				// A long run of SaveXmlSetting calls, each with the document and a single key.
				// They run in the order written, and a throw from any one of them ends the method
				// with false before the GetSettings values are read.
				SaveXmlSetting(v, Localization.StringTable.GetString510());
				SaveXmlSetting(v, Localization.StringTable.GetString511());
				SaveXmlSetting(v, Localization.StringTable.GetString512());
				SaveXmlSetting(v, Localization.StringTable.GetString513());
				SaveXmlSetting(v, Localization.StringTable.GetString514());
				SaveXmlSetting(v, Localization.StringTable.GetString515());
				SaveXmlSetting(v, Localization.StringTable.GetString516());
				SaveXmlSetting(v, Localization.StringTable.GetString517());
				SaveXmlSetting(v, Localization.StringTable.GetString518());
				SaveXmlSetting(v, Localization.StringTable.GetString519());
				SaveXmlSetting(v, Localization.StringTable.GetString520());
				SaveXmlSetting(v, Localization.StringTable.GetString521());
				SaveXmlSetting(v, Localization.StringTable.GetString522());
				SaveXmlSetting(v, Localization.StringTable.GetString523());
				SaveXmlSetting(v, Localization.StringTable.GetString524());
				SaveXmlSetting(v, Localization.StringTable.GetString525());
				SaveXmlSetting(v, Localization.StringTable.GetString526());
				SaveXmlSetting(v, Localization.StringTable.GetString527());
				SaveXmlSetting(v, Localization.StringTable.GetString528());
				SaveXmlSetting(v, Localization.StringTable.GetString529());
				SaveXmlSetting(v, Localization.StringTable.GetString530());
				SaveXmlSetting(v, Localization.StringTable.GetString531());
				SaveXmlSetting(v, Localization.StringTable.GetString532());
				SaveXmlSetting(v, Localization.StringTable.GetString533());
				SaveXmlSetting(v, Localization.StringTable.GetString534());
				SaveXmlSetting(v, Localization.StringTable.GetString535());
				SaveXmlSetting(v, Localization.StringTable.GetString536());
				SaveXmlSetting(v, Localization.StringTable.GetString537());
				SaveXmlSetting(v, Localization.StringTable.GetString538());
				SaveXmlSetting(v, Localization.StringTable.GetString539());
				SaveXmlSetting(v, Localization.StringTable.GetString540());
				SaveXmlSetting(v, Localization.StringTable.GetString541());
				SaveXmlSetting(v, Localization.StringTable.GetString542());
				SaveXmlSetting(v, Localization.StringTable.GetString543());
				SaveXmlSetting(v, Localization.StringTable.GetString544());
				SaveXmlSetting(v, Localization.StringTable.GetString545());
				SaveXmlSetting(v, Localization.StringTable.GetString546());
				SaveXmlSetting(v, Localization.StringTable.GetString547());
				// The keys from GetString456, GetString457 and GetString496 were already read into
				// Defaults.qz, Defaults.qq and Defaults.PI earlier in this method. These calls
				// therefore run after those members have been set.
				SaveXmlSetting(v, Localization.StringTable.GetString456());
				SaveXmlSetting(v, Localization.StringTable.GetString457());
				SaveXmlSetting(v, Localization.StringTable.GetString496());
				// Defaults.Rd is read with this same key just below. That read happens after this
				// call, so it sees the document as this call leaves it.
				SaveXmlSetting(v, Localization.StringTable.GetString548());

				Defaults.qZ = Convert.ToDouble(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString549(), Defaults.qZ.ToString()));
				// This value also comes from GetSettings and is stored without conversion, with
				// the member's current value passed as the fallback.
				Defaults.qy = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString550(), Defaults.qy);
				// This is the last assignment. It reads the key just passed to SaveXmlSetting
				// above.
				Defaults.Rd = ReadXmlSetting(v, Localization.StringTable.GetString548(), Defaults.Rd);
				// The send has its own empty catch, so a throw while sending does not turn an
				// already finished load into a false result.
				try
				{
					// This is sent only after every member above has been assigned, so anything
					// that reacts to the message sees the new values. Application.Current is the
					// sender.
					MessagingCenter.Send((object)Application.Current, Localization.StringTable.GetString551());
				}
				catch { }
				// True is reached only when nothing in the outer try has thrown.
				return true;
			}
			catch (Exception E)
			{
				// The exception is logged together with a method name built from a string-table
				// entry. Control then falls through to the return of false.
				Utilities.WriteLog(E, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.GetString552()), (string)null, (string)null, (string)null, true, false, (string)null, (string)null);
			}
			// This is reached only through the catch, after logging.
			return false;
		}

		/// <summary>
		/// Overload for bool members. The compiler picks it from the declared type of the third
		/// argument, not from its runtime value, and it passes the call straight to ReadXmlBool.
		/// </summary>
		private static bool ReadXmlSetting(XDocument v, string key, bool defaultValue)
		{
			return ReadXmlBool(v, key, defaultValue);
		}

		/// <summary>
		/// Overload for int members. It passes the call straight to ReadXmlInt, so any parsing and
		/// fallback behaviour for numbers is decided there.
		/// </summary>
		private static int ReadXmlSetting(XDocument v, string key, int defaultValue)
		{
			return ReadXmlInt(v, key, defaultValue);
		}

		/// <summary>
		/// Overload for string members. It is chosen from the member's declared type, so it is used
		/// even when the member currently holds null, and it passes the call to ReadXmlString.
		/// </summary>
		private static string ReadXmlSetting(XDocument v, string key, string defaultValue)
		{
			return ReadXmlString(v, key, defaultValue);
		}

		/// <summary>
		/// Reads one integer attribute from the first and only element matching MatchesLocalName
		/// and stores it in Defaults.Pi. StartAlarmTask is called only when that value was stored.
		/// If there is no such element or no attribute, nothing changes. Any exception is logged
		/// and not rethrown, and callers get no result to check.
		/// </summary>
		private static void ApplyPrayerInterval(XDocument v)
		{
			try
			{
				// SingleOrDefault returns null when no element matches and throws when more than
				// one matches. In the second case the catch logs the exception, and neither
				// Defaults.Pi nor the alarm task is touched.
				XElement D = v.Descendants().SingleOrDefault(MatchesLocalName);
				// The second if below is the body of this one. The attribute is checked only when
				// an element was found.
				if(D != null)
				if (D.Attribute(Localization.StringTable.GetString553()) != null)
				{
					// Convert.ToInt32 parses the attribute text. For example, "15" sets
					// Defaults.Pi to 15. Non-numeric text, or a number outside the int range,
					// throws before the assignment, so Defaults.Pi keeps its old value.
					Defaults.Pi = Convert.ToInt32(D.Attribute(Localization.StringTable.GetString553()).Value);
					// This runs only after Defaults.Pi has been assigned, so the task starts with
					// the value just read.
					StartAlarmTask();
				}
			}
			catch (Exception E)
			{
				// Logging is the only handling here. Defaults.Pi keeps whatever value it had when
				// the exception was thrown, and StartAlarmTask is not called.
				Utilities.WriteLog(E, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.GetString554()), (string)null, (string)null, (string)null, true, false, (string)null, (string)null);
			}
		}
	}
}
