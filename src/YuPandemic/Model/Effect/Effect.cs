/*
 * Short-lived effect model. Update counts frames, and once the counter passes 40 (from the 42nd
 * call on) it queues the effect on GameScreen's delete list.
 */
namespace YuPandemic.Model.Effect
{
    public class Effect : BaseObject
    {
        private int substatus; //表示用ステータス
        public override void Update()
        {
            if (substatus > 40) { Remove(); }
            substatus++;
        }

        public override void Remove()
        {
            GameScreen.Instance.InstancesEffect2Del.Add(this);
        }
    }
    public class DeadYukkuri : Effect
    {
        public Model.Characters.Race race;
    }
}
