/*
 * Background model whose Type picks one of four images. Changing Type raises Moved, so an attached
 * view refreshes at once.
 */
using System;
using YuPandemic.Model;

namespace YuPandemic.Model.Background
{
    public class BG : BaseObject
    {
        public enum ImageType
        {
            type0 = 0, type1 = 1, type2 = 2, type3 = 3, num = 4,
        }

        private ImageType type;//画像の種類

        ///<summary>
        ///画像の種類
        ///</summary>
        public ImageType Type
        {
            get { return this.type; }
            set { this.type = value; OnMoved(this); }
        }

        public BG()
        { }

        /// <summary>
        /// Only raises Moved through the base update.
        /// </summary>
        public override void Update()
        {
            base.Update();
        }

        public override void Remove()
        {
        }
    }
}
