/*
 * Static helpers whose string getters all return null and whose void methods do nothing;
 * MacOSHelperNative has no members, so callers receiving these strings must handle null.
 */
namespace DevToDev
{
	public class MacOSHelperNative
	{
	}

	public class MacOSHelper
	{
		public static string dtd_g()
		{
			return null;
		}

		public static string dtd_o()
		{
			return null;
		}

		public static string dtd_p()
		{
			return null;
		}

		public static string dtd_a()
		{
			return null;
		}

		public static string dtd_e()
		{
			return null;
		}

		public static string dtd_f()
		{
			return null;
		}

		public static string dtd_d()
		{
			return null;
		}

		public static void dtd_z()
		{
		}

		public static string dtd_i(string value)
		{
			return null;
		}

		public static void dtd_j(string value)
		{
		}
	}
}
