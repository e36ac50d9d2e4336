/*
 * StringBuilder appends for numbers that write the digits one at a time, so the HUD and the
 * frame-rate readout can refresh their texts every frame without building new strings.
 */
using System.Text;

namespace StringExtensions
{
	public static class StringBuilderExtensions
	{
		public static StringBuilder Concat(this StringBuilder builder, int value)
		{
			if (value < 0)
			{
				builder.Append('-');
			}
			return AppendDigits(builder, value < 0 ? -(long)value : value, 1);
		}

		public static StringBuilder Concat(this StringBuilder builder, float value)
		{
			return Concat(builder, value, 2u, 1u);
		}

		public static StringBuilder Concat(this StringBuilder builder, float value, uint decimalPlaces)
		{
			return Concat(builder, value, decimalPlaces, 1u);
		}

		// padAmount is the least number of digits of the whole part, filled with leading zeros.
		public static StringBuilder Concat(this StringBuilder builder, float value, uint decimalPlaces, uint padAmount)
		{
			if (value < 0)
			{
				builder.Append('-');
				value = -value;
			}

			long scale = 1;
			for (uint i = 0; i < decimalPlaces; i++)
			{
				scale *= 10;
			}

			long scaled = (long)(value * (double)scale + 0.5);
			AppendDigits(builder, scaled / scale, padAmount);

			if (decimalPlaces > 0)
			{
				builder.Append('.');
				AppendDigits(builder, scaled % scale, decimalPlaces);
			}
			return builder;
		}

		private static StringBuilder AppendDigits(StringBuilder builder, long value, uint minDigits)
		{
			uint digits = 1;
			long divisor = 1;
			while (value / divisor >= 10)
			{
				divisor *= 10;
				digits++;
			}

			for (; digits < minDigits; digits++)
			{
				builder.Append('0');
			}

			for (; divisor > 0; divisor /= 10)
			{
				builder.Append((char)('0' + value / divisor % 10));
			}
			return builder;
		}
	}
}
