/*
 * A foreground whose Update only raises OnMoved with itself and whose Remove does nothing.
 */
namespace YuPandemic.Model
{
		public class Foreground01 : ForeGround
		{
				private int substatus;

				public override void Update()
				{
						OnMoved(this);
				}

				public override void Remove()
				{
				}
		}
}
