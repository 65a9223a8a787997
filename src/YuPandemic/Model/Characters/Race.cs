/*
 * Declares the two character races as an enum.
 */
namespace YuPandemic.Model.Characters
{
		public enum Race
		{
				Marisa,
				Reimu
		}
}
