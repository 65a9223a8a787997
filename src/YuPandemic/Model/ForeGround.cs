/*
 * Abstract base whose Update hides BaseObject.Update with new, so a call through a BaseObject
 * reference runs the base version.
 */
using GameHelper.Model;

namespace YuPandemic.Model
{
    public abstract class ForeGround : BaseObject
    {
        public abstract new void Update();    // 更新
    }

}
