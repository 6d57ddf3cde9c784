using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace Views
{
	[DebuggerNonUserCode]
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	public sealed class LocalizedStrings2
	{
		private static ResourceManager resourceManager;

		private static CultureInfo resourceCulture;

		internal LocalizedStrings2()
		{
		}

		public static ResourceManager GetResourceManager()
		{
			if (LocalizedStrings2.resourceManager == null)
			{
				LocalizedStrings2.resourceManager = new ResourceManager(StringLookup.lih(-1417915046), typeof(LocalizedStrings2).Assembly);
			}
			return LocalizedStrings2.resourceManager;
		}

		public static CultureInfo GetResourceCulture()
		{
			return LocalizedStrings2.resourceCulture;
		}

		public static void SetResourceCulture(CultureInfo culture)
		{
			LocalizedStrings2.resourceCulture = culture;
		}

		public static string GetResourceString001()
		{
			return LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417915072), LocalizedStrings2.resourceCulture);
		}

		public static string GetResourceString002()
		{
			return LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417915234), LocalizedStrings2.resourceCulture);
		}

		public static string GetResourceString003()
		{
			return LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417915203), LocalizedStrings2.resourceCulture);
		}

		public static string ResourceString004 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417915178), LocalizedStrings2.resourceCulture);

		public static string ResourceString005 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417915194), LocalizedStrings2.resourceCulture);

		public static string ResourceString006 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417915156), LocalizedStrings2.resourceCulture);

		public static string ResourceString007 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417915367), LocalizedStrings2.resourceCulture);

		public static string ResourceString008 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417915332), LocalizedStrings2.resourceCulture);

		public static string ResourceString009 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417915298), LocalizedStrings2.resourceCulture);

		public static string ResourceString010 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417915326), LocalizedStrings2.resourceCulture);

		public static string ResourceString011 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417915287), LocalizedStrings2.resourceCulture);

		public static string ResourceString012 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917560), LocalizedStrings2.resourceCulture);

		public static string ResourceString013 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917524), LocalizedStrings2.resourceCulture);

		public static string ResourceString014 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917492), LocalizedStrings2.resourceCulture);

		public static string ResourceString015 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917463), LocalizedStrings2.resourceCulture);

		public static string ResourceString016 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917690), LocalizedStrings2.resourceCulture);

		public static string ResourceString017 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917647), LocalizedStrings2.resourceCulture);

		public static string GetResourceString018()
		{
			return LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917611), LocalizedStrings2.resourceCulture);
		}

		public static string GetResourceString019()
		{
			return LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917575), LocalizedStrings2.resourceCulture);
		}

		public static string ResourceString020 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917800), LocalizedStrings2.resourceCulture);

		public static string ResourceString021 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917761), LocalizedStrings2.resourceCulture);

		public static string ResourceString022 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917731), LocalizedStrings2.resourceCulture);

		public static string ResourceString023 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917701), LocalizedStrings2.resourceCulture);

		public static string ResourceString024 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917929), LocalizedStrings2.resourceCulture);

		public static string ResourceString025 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917900), LocalizedStrings2.resourceCulture);

		public static string GetResourceString026()
		{
			return LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917866), LocalizedStrings2.resourceCulture);
		}

		public static string ResourceString027 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917888), LocalizedStrings2.resourceCulture);

		public static string ResourceString028 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917849), LocalizedStrings2.resourceCulture);

		public static string ResourceString029 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918073), LocalizedStrings2.resourceCulture);

		public static string ResourceString030 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918044), LocalizedStrings2.resourceCulture);

		public static string ResourceString031 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918002), LocalizedStrings2.resourceCulture);

		public static string GetResourceString032()
		{
			return LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917963), LocalizedStrings2.resourceCulture);
		}

		public static string ResourceString033 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918190), LocalizedStrings2.resourceCulture);

		public static string ResourceString034 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918154), LocalizedStrings2.resourceCulture);

		public static string ResourceString035 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918114), LocalizedStrings2.resourceCulture);

		public static string ResourceString036 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918082), LocalizedStrings2.resourceCulture);

		public static string ResourceString037 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918112), LocalizedStrings2.resourceCulture);

		public static string ResourceString038 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918330), LocalizedStrings2.resourceCulture);

		public static string ResourceString039 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918289), LocalizedStrings2.resourceCulture);

		public static string ResourceString040 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918258), LocalizedStrings2.resourceCulture);

		public static string ResourceString041 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918215), LocalizedStrings2.resourceCulture);

		public static string ResourceString042 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918237), LocalizedStrings2.resourceCulture);

		public static string ResourceString043 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918447), LocalizedStrings2.resourceCulture);

		public static string ResourceString044 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918416), LocalizedStrings2.resourceCulture);

		public static string ResourceString045 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918383), LocalizedStrings2.resourceCulture);

		public static string ResourceString046 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918354), LocalizedStrings2.resourceCulture);

		public static string ResourceString047 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417916524), LocalizedStrings2.resourceCulture);

		public static string ResourceString048 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417916487), LocalizedStrings2.resourceCulture);

		public static string ResourceString049 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417916461), LocalizedStrings2.resourceCulture);

		public static string ResourceString050 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417916437), LocalizedStrings2.resourceCulture);

		public static string ResourceString051 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417916653), LocalizedStrings2.resourceCulture);

		public static string GetResourceString052()
		{
			return LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417916625), LocalizedStrings2.resourceCulture);
		}

		public static string ResourceString053 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417916591), LocalizedStrings2.resourceCulture);

		public static string ResourceString054 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417916547), LocalizedStrings2.resourceCulture);

		public static string ResourceString055 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417916773), LocalizedStrings2.resourceCulture);

		public static string ResourceString056 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417916745), LocalizedStrings2.resourceCulture);

		public static string ResourceString057 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417916709), LocalizedStrings2.resourceCulture);

		public static string ResourceString058 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417916674), LocalizedStrings2.resourceCulture);

		public static string ResourceString059 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417916703), LocalizedStrings2.resourceCulture);

		public static string ResourceString060 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417916866), LocalizedStrings2.resourceCulture);

		public static string ResourceString061 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417916833), LocalizedStrings2.resourceCulture);

		public static string ResourceString062 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417916802), LocalizedStrings2.resourceCulture);

		public static string ResourceString063 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417916831), LocalizedStrings2.resourceCulture);

		public static string ResourceString064 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917055), LocalizedStrings2.resourceCulture);

		public static string ResourceString065 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917007), LocalizedStrings2.resourceCulture);

		public static string ResourceString066 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417741920), LocalizedStrings2.resourceCulture);

		public static string ResourceString067 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417742065), LocalizedStrings2.resourceCulture);

		public static string ResourceString068 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417742021), LocalizedStrings2.resourceCulture);

		public static string ResourceString069 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417916967), LocalizedStrings2.resourceCulture);

		public static string ResourceString070 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417742046), LocalizedStrings2.resourceCulture);

		public static string ResourceString071 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417742004), LocalizedStrings2.resourceCulture);

		public static string ResourceString072 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417916930), LocalizedStrings2.resourceCulture);

		public static string GetResourceString073()
		{
			return LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417741959), LocalizedStrings2.resourceCulture);
		}

		public static string ResourceString074 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417742177), LocalizedStrings2.resourceCulture);

		public static string ResourceString075 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417922971), LocalizedStrings2.resourceCulture);

		public static string ResourceString076 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417916955), LocalizedStrings2.resourceCulture);

		public static string ResourceString077 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917174), LocalizedStrings2.resourceCulture);

		public static string ResourceString078 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917129), LocalizedStrings2.resourceCulture);

		public static string ResourceString079 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917090), LocalizedStrings2.resourceCulture);

		public static string ResourceString080 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917116), LocalizedStrings2.resourceCulture);

		public static string ResourceString081 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917086), LocalizedStrings2.resourceCulture);

		public static string ResourceString082 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917307), LocalizedStrings2.resourceCulture);

		public static string ResourceString083 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917274), LocalizedStrings2.resourceCulture);

		public static string ResourceString084 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917235), LocalizedStrings2.resourceCulture);

		public static string ResourceString085 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917203), LocalizedStrings2.resourceCulture);

		public static string ResourceString086 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917428), LocalizedStrings2.resourceCulture);

		public static string ResourceString087 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917383), LocalizedStrings2.resourceCulture);

		public static string ResourceString088 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417923179), LocalizedStrings2.resourceCulture);

		public static string ResourceString089 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917403), LocalizedStrings2.resourceCulture);

		public static string ResourceString090 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917361), LocalizedStrings2.resourceCulture);

		public static string ResourceString091 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417917328), LocalizedStrings2.resourceCulture);

		public static string ResourceString092 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919598), LocalizedStrings2.resourceCulture);

		public static string GetResourceString093()
		{
			return LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919555), LocalizedStrings2.resourceCulture);
		}

		public static string ResourceString094 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919582), LocalizedStrings2.resourceCulture);

		public static string ResourceString095 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417923138), LocalizedStrings2.resourceCulture);

		public static string ResourceString096 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417923157), LocalizedStrings2.resourceCulture);

		public static string ResourceString097 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919543), LocalizedStrings2.resourceCulture);

		public static string ResourceString098 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919512), LocalizedStrings2.resourceCulture);

		public static string ResourceString099 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919740), LocalizedStrings2.resourceCulture);

		public static string ResourceString100 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919699), LocalizedStrings2.resourceCulture);

		public static string ResourceString101 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919667), LocalizedStrings2.resourceCulture);

		public static string ResourceString102 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919636), LocalizedStrings2.resourceCulture);

		public static string ResourceString103 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919853), LocalizedStrings2.resourceCulture);

		public static string ResourceString104 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919817), LocalizedStrings2.resourceCulture);

		public static string ResourceString105 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919833), LocalizedStrings2.resourceCulture);

		public static string ResourceString106 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919791), LocalizedStrings2.resourceCulture);

		public static string ResourceString107 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919754), LocalizedStrings2.resourceCulture);

		public static string ResourceString108 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919978), LocalizedStrings2.resourceCulture);

		public static string ResourceString109 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919940), LocalizedStrings2.resourceCulture);

		public static string GetResourceString110()
		{
			return LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919959), LocalizedStrings2.resourceCulture);
		}

		public static string ResourceString111 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919924), LocalizedStrings2.resourceCulture);

		public static string ResourceString112 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919886), LocalizedStrings2.resourceCulture);

		public static string ResourceString113 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417920101), LocalizedStrings2.resourceCulture);

		public static string ResourceString114 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417920065), LocalizedStrings2.resourceCulture);

		public static string ResourceString115 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417920092), LocalizedStrings2.resourceCulture);

		public static string ResourceString116 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417920049), LocalizedStrings2.resourceCulture);

		public static string ResourceString117 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417920008), LocalizedStrings2.resourceCulture);

		public static string ResourceString118 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417920031), LocalizedStrings2.resourceCulture);

		public static string ResourceString119 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417920255), LocalizedStrings2.resourceCulture);

		public static string ResourceString120 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417920213), LocalizedStrings2.resourceCulture);

		public static string ResourceString121 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417920168), LocalizedStrings2.resourceCulture);

		public static string ResourceString122 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417920135), LocalizedStrings2.resourceCulture);

		public static string ResourceString123 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417920358), LocalizedStrings2.resourceCulture);

		public static string ResourceString124 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417920328), LocalizedStrings2.resourceCulture);

		public static string ResourceString125 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417920293), LocalizedStrings2.resourceCulture);

		public static string ResourceString126 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417920260), LocalizedStrings2.resourceCulture);

		public static string ResourceString127 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417920275), LocalizedStrings2.resourceCulture);

		public static string ResourceString128 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417920490), LocalizedStrings2.resourceCulture);

		public static string ResourceString129 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417920455), LocalizedStrings2.resourceCulture);

		public static string GetResourceString130()
		{
			return LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417920475), LocalizedStrings2.resourceCulture);
		}

		public static string ResourceString131 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417920437), LocalizedStrings2.resourceCulture);

		public static string ResourceString132 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417920405), LocalizedStrings2.resourceCulture);

		public static string ResourceString133 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918573), LocalizedStrings2.resourceCulture);

		public static string ResourceString134 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918538), LocalizedStrings2.resourceCulture);

		public static string ResourceString135 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918507), LocalizedStrings2.resourceCulture);

		public static string ResourceString136 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918468), LocalizedStrings2.resourceCulture);

		public static string ResourceString137 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918690), LocalizedStrings2.resourceCulture);

		public static string ResourceString138 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918662), LocalizedStrings2.resourceCulture);

		public static string GetResourceString139()
		{
			return LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918688), LocalizedStrings2.resourceCulture);
		}

		public static string ResourceString140 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918648), LocalizedStrings2.resourceCulture);

		public static string ResourceString141 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918609), LocalizedStrings2.resourceCulture);

		public static string ResourceString142 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918832), LocalizedStrings2.resourceCulture);

		public static string ResourceString143 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918791), LocalizedStrings2.resourceCulture);

		public static string ResourceString144 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918756), LocalizedStrings2.resourceCulture);

		public static string ResourceString145 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918783), LocalizedStrings2.resourceCulture);

		public static string ResourceString146 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918751), LocalizedStrings2.resourceCulture);

		public static string ResourceString147 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918973), LocalizedStrings2.resourceCulture);

		public static string ResourceString148 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918940), LocalizedStrings2.resourceCulture);

		public static string ResourceString149 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918906), LocalizedStrings2.resourceCulture);

		public static string ResourceString150 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918873), LocalizedStrings2.resourceCulture);

		public static string ResourceString151 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919095), LocalizedStrings2.resourceCulture);

		public static string ResourceString152 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919065), LocalizedStrings2.resourceCulture);

		public static string ResourceString153 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417918978), LocalizedStrings2.resourceCulture);

		public static string ResourceString154 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919203), LocalizedStrings2.resourceCulture);

		public static string ResourceString155 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919177), LocalizedStrings2.resourceCulture);

		public static string ResourceString156 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919150), LocalizedStrings2.resourceCulture);

		public static string ResourceString157 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919118), LocalizedStrings2.resourceCulture);

		public static string ResourceString158 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919329), LocalizedStrings2.resourceCulture);

		public static string ResourceString159 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919360), LocalizedStrings2.resourceCulture);

		public static string ResourceString160 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919266), LocalizedStrings2.resourceCulture);

		public static string ResourceString161 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919235), LocalizedStrings2.resourceCulture);

		public static string ResourceString162 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919259), LocalizedStrings2.resourceCulture);

		public static string ResourceString163 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919482), LocalizedStrings2.resourceCulture);

		public static string ResourceString164 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919451), LocalizedStrings2.resourceCulture);

		public static string ResourceString165 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919417), LocalizedStrings2.resourceCulture);

		public static string ResourceString166 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417919387), LocalizedStrings2.resourceCulture);

		public static string ResourceString167 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954427), LocalizedStrings2.resourceCulture);

		public static string ResourceString168 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954391), LocalizedStrings2.resourceCulture);

		public static string GetResourceString169()
		{
			return LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954351), LocalizedStrings2.resourceCulture);
		}

		public static string ResourceString170 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954316), LocalizedStrings2.resourceCulture);

		public static string ResourceString171 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954539), LocalizedStrings2.resourceCulture);

		public static string ResourceString172 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954512), LocalizedStrings2.resourceCulture);

		public static string ResourceString173 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954481), LocalizedStrings2.resourceCulture);

		public static string ResourceString174 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954445), LocalizedStrings2.resourceCulture);

		public static string ResourceString175 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954677), LocalizedStrings2.resourceCulture);

		public static string GetResourceString176()
		{
			return LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954655), LocalizedStrings2.resourceCulture);
		}

		public static string ResourceString177 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954623), LocalizedStrings2.resourceCulture);

		public static string ResourceString178 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954787), LocalizedStrings2.resourceCulture);

		public static string ResourceString179 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954761), LocalizedStrings2.resourceCulture);

		public static string ResourceString180 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954727), LocalizedStrings2.resourceCulture);

		public static string ResourceString181 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954694), LocalizedStrings2.resourceCulture);

		public static string ResourceString182 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954917), LocalizedStrings2.resourceCulture);

		public static string ResourceString183 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954890), LocalizedStrings2.resourceCulture);

		public static string ResourceString184 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954859), LocalizedStrings2.resourceCulture);

		public static string ResourceString185 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954830), LocalizedStrings2.resourceCulture);

		public static string ResourceString186 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417955053), LocalizedStrings2.resourceCulture);

		public static string ResourceString187 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417955023), LocalizedStrings2.resourceCulture);

		public static string ResourceString188 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954985), LocalizedStrings2.resourceCulture);

		public static string ResourceString189 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954950), LocalizedStrings2.resourceCulture);

		public static string ResourceString190 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954971), LocalizedStrings2.resourceCulture);

		public static string ResourceString191 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417955194), LocalizedStrings2.resourceCulture);

		public static string ResourceString192 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417955153), LocalizedStrings2.resourceCulture);

		public static string ResourceString193 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417955130), LocalizedStrings2.resourceCulture);

		public static string ResourceString194 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417955095), LocalizedStrings2.resourceCulture);

		public static string ResourceString195 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417955321), LocalizedStrings2.resourceCulture);

		public static string ResourceString196 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417955292), LocalizedStrings2.resourceCulture);

		public static string ResourceString197 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417955259), LocalizedStrings2.resourceCulture);

		public static string ResourceString198 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417953377), LocalizedStrings2.resourceCulture);

		public static string ResourceString199 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417953406), LocalizedStrings2.resourceCulture);

		public static string GetResourceString200()
		{
			return LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417953373), LocalizedStrings2.resourceCulture);
		}

		public static string ResourceString201 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417953340), LocalizedStrings2.resourceCulture);

		public static string ResourceString202 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417953300), LocalizedStrings2.resourceCulture);

		public static string ResourceString203 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417953517), LocalizedStrings2.resourceCulture);

		public static string ResourceString204 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417953487), LocalizedStrings2.resourceCulture);

		public static string ResourceString205 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417953451), LocalizedStrings2.resourceCulture);

		public static string GetResourceString206()
		{
			return LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417953415), LocalizedStrings2.resourceCulture);
		}

		public static string ResourceString207 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417953637), LocalizedStrings2.resourceCulture);

		public static string ResourceString208 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417953602), LocalizedStrings2.resourceCulture);

		public static string ResourceString209 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417953625), LocalizedStrings2.resourceCulture);

		public static string ResourceString210 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417953595), LocalizedStrings2.resourceCulture);

		public static string ResourceString211 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417953564), LocalizedStrings2.resourceCulture);

		public static string GetResourceString212()
		{
			return LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417953785), LocalizedStrings2.resourceCulture);
		}

		public static string ResourceString213 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417953749), LocalizedStrings2.resourceCulture);

		public static string ResourceString214 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417953708), LocalizedStrings2.resourceCulture);

		public static string ResourceString215 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417953668), LocalizedStrings2.resourceCulture);

		public static string ResourceString216 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417953895), LocalizedStrings2.resourceCulture);

		public static string ResourceString217 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417953862), LocalizedStrings2.resourceCulture);

		public static string ResourceString218 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417953829), LocalizedStrings2.resourceCulture);

		public static string ResourceString219 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417953795), LocalizedStrings2.resourceCulture);

		public static string ResourceString220 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954024), LocalizedStrings2.resourceCulture);

		public static string ResourceString221 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417953992), LocalizedStrings2.resourceCulture);

		public static string ResourceString222 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417953957), LocalizedStrings2.resourceCulture);

		public static string ResourceString223 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417953922), LocalizedStrings2.resourceCulture);

		public static string ResourceString224 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954153), LocalizedStrings2.resourceCulture);

		public static string ResourceString225 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954114), LocalizedStrings2.resourceCulture);

		public static string ResourceString226 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954137), LocalizedStrings2.resourceCulture);

		public static string ResourceString227 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954098), LocalizedStrings2.resourceCulture);

		public static string ResourceString228 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954055), LocalizedStrings2.resourceCulture);

		public static string ResourceString229 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954281), LocalizedStrings2.resourceCulture);

		public static string ResourceString230 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954244), LocalizedStrings2.resourceCulture);

		public static string ResourceString231 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954270), LocalizedStrings2.resourceCulture);

		public static string ResourceString232 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954230), LocalizedStrings2.resourceCulture);

		public static string ResourceString233 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417954193), LocalizedStrings2.resourceCulture);

		public static string ResourceString234 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417956460), LocalizedStrings2.resourceCulture);

		public static string ResourceString235 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417956421), LocalizedStrings2.resourceCulture);

		public static string GetResourceString236()
		{
			return LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417956447), LocalizedStrings2.resourceCulture);
		}

		public static string ResourceString237 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417956409), LocalizedStrings2.resourceCulture);

		public static string ResourceString238 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417956369), LocalizedStrings2.resourceCulture);

		public static string ResourceString239 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417956585), LocalizedStrings2.resourceCulture);

		public static string ResourceString240 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417956552), LocalizedStrings2.resourceCulture);

		public static string ResourceString241 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417956516), LocalizedStrings2.resourceCulture);

		public static string ResourceString242 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417956539), LocalizedStrings2.resourceCulture);

		public static string ResourceString243 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417956498), LocalizedStrings2.resourceCulture);

		public static string ResourceString244 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417956709), LocalizedStrings2.resourceCulture);

		public static string ResourceString245 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417956735), LocalizedStrings2.resourceCulture);

		public static string ResourceString246 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417956700), LocalizedStrings2.resourceCulture);

		public static string ResourceString247 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417956658), LocalizedStrings2.resourceCulture);

		public static string GetResourceString248()
		{
			return LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417956615), LocalizedStrings2.resourceCulture);
		}

		public static string ResourceString249 => LocalizedStrings2.GetResourceManager().GetString(StringLookup.lih(-1417956639), LocalizedStrings2.resourceCulture);
	}
}
