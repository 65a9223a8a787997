/*
 * Loads stage layouts from Def/StageData.xml. Each stage element becomes a StageData whose data
 * list holds one Data per yu child, with a YukkuriType and an x, y position. The list is loaded
 * lazily through Stagedatas and cached in a static field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml;
using YuPandemic.Model.Characters;

namespace YuPandemic.Def
{
    public class Data
    {
        public YukkuriType type;
        public double x;
        public double y;
    }

    public class StageData
    {
        /// <summary>
        /// ステージ情報を格納するスタティック変数
        /// </summary>
        public static List<StageData> stagedatas;

        /// <summary>
        /// stagedataの初期化
        /// </summary>
        private static void init()
        {

            // XMLファイル初期化
            using (XmlReader reader = XmlReader.Create("Def/StageData.xml"))
            {
                XElement root = XElement.Load(reader);

                IEnumerable<StageData> stages = from el in root.Elements("stage")
                                                select new StageData
                                                {
                                                    data = (from datas in el.Elements("yu")
                                                            select new Data
                                                            {
                                                                // Type names match case-insensitively. An unknown
                                                                // name, or a missing type, x or y attribute, makes
                                                                // the load throw, so stagedatas stays null and the
                                                                // next read of Stagedatas tries again.
                                                                type = (YukkuriType)Enum.Parse(typeof(YukkuriType), (string)datas.Attribute("type"), true),
                                                                x = (double)datas.Attribute("x"),
                                                                y = (double)datas.Attribute("y"),
                                                            }).ToList(),
                                                };
                // ToList runs the deferred query here, so all parsing, and any parse error,
                // happens inside init.
                StageData.stagedatas = stages.ToList();
            }
        }

        public static List<StageData> Stagedatas
        {
            // The file is read only on the first successful access; later reads return the same
            // cached list.
            get { if (stagedatas == null) init(); return stagedatas; }
        }

        public List<Data> data;
    }
}
