/*
 * Holds integer constants grouped by category in nested classes, which callers read directly as
 * compile-time values without creating an instance.
 */
using System;

namespace Zeroconf.Android
{
	public class Resource
	{
		public Resource()
		{
		}

		public class Attribute
		{
			/// <summary>
			/// The nested classes have private constructors, so they only group constants and
			/// cannot be instantiated.
			/// </summary>
			Attribute()
			{
			}
		}

		public class Drawable
		{
			public const int Icon = 2130837504;

			Drawable()
			{
			}
		}

		public class Id
		{
			public const int MyButton = 2131034112;

			Id()
			{
			}
		}

		public class Layout
		{
			public const int Main = 2130903040;

			Layout()
			{
			}
		}

		public class String
		{
			public const int ApplicationName = 2130968577;
			public const int Hello = 2130968576;

			String()
			{
			}
		}
	}
}
