/*
 * Declares enums for movement patterns, left or right sides, and yukkuri kinds.
 */
namespace YuPandemic
{
		public enum Move
		{
				straight,
				zigzag
		}

		public enum Side
		{
				left, right
		}

		public enum YukkuriType
		{
				reimu,
				suireimu,
				marisa,
				dosmarisa,
				matsuba

		}
}
