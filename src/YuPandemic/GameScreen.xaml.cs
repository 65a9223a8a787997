/*
 * Runs a grid-based outbreak game on a 50 by 50 board of yukkuri that wander, breed, catch an
 * illness and die of it. The board is drawn through a fixed 50 by 40 grid of background tiles plus
 * character and effect canvases, which are shifted and scaled from the scroll bars and zoom
 * slider. GameScreen hooks CompositionTarget.Rendering so GameLoop runs once per rendered frame:
 * it repaints the view, then advances a status machine from Setting, to Start when the start
 * button is pressed, to Gaming after 60 frames, and to GameOver when time runs out or no yukkuri
 * is ill. While Gaming, Update advances the simulation by one step every tenth frame, Check
 * decides whether the game is over, and RemoveObjects takes out the dead recorded during Update.
 * After 60 GameOver frames the loop is unhooked and the score is compared with HighScore, which
 * keeps the best score as text in isolated storage, or in memory when that storage failed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using System.Windows.Resources;
using System.IO;
using System.IO.IsolatedStorage;
using GameHelper;
using YuPandemic.Model.Characters;
using YuPandemic.Sprite;
using YuPandemic.Model;
using YuPandemic.Model.Background;
using YuPandemic.Model.Effect;

namespace YuPandemic
{
    public partial class GameScreen : UserControl
    {
        //============================================================
        #region 変数宣言

        //子ゆっくりが生まれる確率（100分率）
        public const int probabilityKids = 7;
        //感染させた際の加算スコア
        private const int scoreContagion = 10;
        //ゆっくりを死なせた時の加算スコア
        private const int scoreKill = 400;

        /// <summary>
        /// Remaining time in hundredths of a second as GameLoop shows it, so 6000 is drawn as
        /// 1:00.00. Update subtracts the timeCount table from it each Gaming frame, and Check ends
        /// the game once it is zero or below.
        /// </summary>
        private int time = 6000;
        /// <summary>
        /// One generator shared by board setup, movement, contagion, births and deaths.
        /// </summary>
        private System.Random random = new System.Random();

        //縦横のマスの数
        public const int StageWidth = 50;
        /// <summary>
        /// yukkuriMatrix and background use the full 50 by 50 board, while InstanceBG uses
        /// StageWidth by viewHeight.
        /// </summary>
        public const int StageHeight = 50;

        //表示画面のマスの数
        public const int viewWidth = 50;
        /// <summary>
        /// Only 40 rows of tiles exist on screen, so at most 40 board rows are visible at once;
        /// columns use the full StageWidth.
        /// </summary>
        public const int viewHeight = 40;
        public const int SquareW = 60;//表示マスのデフォルトの横幅
        public const int SquareH = 60;//表示マスのデフォルトの高さ
        //ゆっくりが一度に移動するマス幅
        public const int MoveSpan = 10;

        /// <summary>
        /// Counts Gaming updates; its remainder by 6 picks the timeCount entry subtracted from
        /// time.
        /// </summary>
        private ulong frame;
        /// <summary>
        /// Set by the constructor so sprites and effects can reach the current screen through
        /// Instance; a later GameScreen replaces it.
        /// </summary>
        private static GameScreen instance;
        public static GameScreen Instance { get { return instance; } }
        private Status status;
        /// <summary>
        /// Frame counter shared by every status and reset to 0 by each ToBe* method. Start and
        /// GameOver count it up to 60, and Gaming cycles it from 0 to 9 in Update.
        /// </summary>
        public int substatus;

        private Point LastMousePosition = new Point(0, 0);
        private Point CurrentMousePosition = new Point(0, 0);
        public Point ClickPoint;
        public bool LastClicked;
        /// <summary>
        /// Set by the left-button handler and cleared at the end of the next Update, so a click
        /// stays visible for one Gaming frame.
        /// </summary>
        public bool Clicked;

        /// <summary>
        /// Grows by scoreContagion for each new infection and by scoreKill for each death; it is
        /// compared with the high score at game over.
        /// </summary>
        public int score;
        int Bonus;
        int CheckPointIndex;

        /* キャラクター用 */
        public List<ForeGround> InstancesForeground = new List<ForeGround>();
        public List<BaseObject> InstancesBackGround = new List<BaseObject>();
        /// <summary>
        /// Fixed tile objects for the visible window, indexed by screen cell [column, row] rather
        /// than board cell; GameLoop rewrites each tile's Type every frame to match the scroll
        /// position.
        /// </summary>
        public BG[,] InstanceBG = new BG[StageWidth, viewHeight];
        /// <summary>
        /// Every live yukkuri. The simulation iterates this list, so additions and removals happen
        /// outside those loops: births during the cell scan and deaths through
        /// InstancesYukkuri2Del.
        /// </summary>
        public List<Yukkuri> InstancesYukkuri = new List<Yukkuri>();
        //死んだゆっくり。一時的に格納する
        public List<Yukkuri> InstancesYukkuri2Del = new List<Yukkuri>();
        public List<Effect> InstancesEffect = new List<Effect>();
        //一時的に格納する
        public List<Effect> InstancesEffect2Del = new List<Effect>();

        /*基板の情報*/
        private BG.ImageType[,] background = new BG.ImageType[StageWidth, StageHeight];

        public static KeyHandler keyHandler;

        /// <summary>
        /// Indexes PlayCount; MAX is the number of sound types and sizes that array, so any new
        /// sound goes before it.
        /// </summary>
        public enum SETYPE
        {
            Gehogeho = 0,
            Yukkuridekinaiyo = 1,
            Yukkurisiteittene = 2,
            Yukkyurisityeittene = 3,
            MAX
        }

        /// <summary>
        /// Embedded sound streams opened in UserControl_Loaded; each is handed to every
        /// MediaElement that plays that sound.
        /// </summary>
        private Stream SoundGehogeho = null;
        private Stream SoundYukkuridekinaiyo = null;
        private Stream SoundYukkurisiteittene = null;
        private Stream SoundYukkyurisityeittene = null;   

        /// <summary>
        /// Game phases driven by GameLoop; status is changed only by the ToBe* methods.
        /// </summary>
        private enum Status
        {
            Setting = 0x00, // 初期設定
            Start,          // 開始
            Gaming,         // 対戦中
            GameOver        // ゲーム終了
        }
        #endregion

        //============================================================
        public GameScreen(FrameworkElement parent)
        {
            // Must run before the scroll bars and canvases are touched, since it creates those
            // named elements.
            InitializeComponent();

            //キーハンドラー初期化
            keyHandler = new KeyHandler(parent);
            // Hooks GameLoop to every rendered frame; GameOver handling unhooks the same handler
            // after 60 frames.
            System.Windows.Media.CompositionTarget.Rendering += new EventHandler(CompositionTarget_Rendering);

            //viewWindowの初期座標
            int offsetH = 15;
            int offsetV = 10;

            //スクロールバーのマージン
            ScrollBarH.Minimum = offsetH;
            // The scroll ranges become 15 to 65 and 10 to 60. GameLoop subtracts 25 and 20 from
            // the values, so the first visible board column and row can each run from -10 to 40.
            ScrollBarV.Minimum = offsetV;

            //スクロールバーを中央に移動させるためにmarginで調整
            ScrollBarH.Maximum = StageWidth + offsetH;
            ScrollBarV.Maximum = StageHeight + offsetV;

            //初期位置（中央）
            ScrollBarH.Value = (ScrollBarH.Maximum + ScrollBarH.Minimum) / 2;
            // The center values are 40 and 35, so the view starts at board column 15 and board row
            // 15.
            ScrollBarV.Value = (ScrollBarV.Maximum + ScrollBarV.Minimum) / 2;

            //初期化
            for (int y = 0; y < StageHeight; y++)
                for (int x = 0; x < StageWidth; x++)
                    yukkuriMatrix[x, y] = new List<Yukkuri>();

            //このクラスのインスタンスを取得
            instance = this;

            //背景の初期化
            for (int y = 0; y < StageHeight; y++)
            {
                for (int x = 0; x < StageWidth; x++)
                {
                    // Each board cell gets one of three tile looks at random; random.Next(3)
                    // returns only 0 to 2, so the default case never runs.
                    int type = random.Next(3);
                    switch (type)
                    {
                        case 0:
                            background[x, y] = BG.ImageType.type1;
                            break;
                        case 1:
                            background[x, y] = BG.ImageType.type2;
                            break;
                        case 2:
                            background[x, y] = BG.ImageType.type3;
                            break;
                        default:
                            break;
                    }
                }
            }

            // Creates one tile sprite per screen cell, 50 by 40, placed in 60-pixel steps;
            // GameLoop does not move them and only changes their Type.
            for (int y = 0; y < viewHeight; y++)
            {
                for (int x = 0; x < StageWidth; x++)
                {
                    BG bg = new BG();
                    bg.position.X = x * SquareW;
                    bg.position.Y = y * SquareH;
                    InstanceBG[x, y] = bg;
                    Sprite.Background.BG view = new Sprite.Background.BG(bg);
                    AddBackground(view);
                }
            }
            // Leaves the game in Setting, waiting for ButtonStart_Click.
            StartStage();
        }

        //============================================================
        #region 初期化/終了処理

        //ゆっくり初期化
        private void InitializeInstances()
        {
            //ゲーム開始時初期配置数
            int yukkuriInitializeSpan = 2;//50マス/2マス
            // Splits the board into 25 by 25 blocks of 2 by 2 cells and places one yukkuri at a
            // random cell of each block. That gives 625 healthy yukkuri aged 10 to 19, all below
            // the adult age of 20 that Update requires for breeding.
            for (int y = 0; y < StageHeight / yukkuriInitializeSpan; y++)
            {
                for (int x = 0; x < StageWidth / yukkuriInitializeSpan; x++)
                {
                    Yukkuri yu = new Yukkuri();
                    yu.Age = random.Next(10) + 10;
                    yu.X = random.Next(yukkuriInitializeSpan) + x * yukkuriInitializeSpan;
                    yu.Y = random.Next(yukkuriInitializeSpan) + y * yukkuriInitializeSpan;
                    int type = random.Next(2);
                    yu.race = type == 0 ? Race.Reimu : Race.Marisa; 
                    YuPandemic.Sprite.Characters.Yukkuri usc = new Sprite.Characters.Yukkuri(yu);
                    InstancesYukkuri.Add(yu);
                    AddCharacter(usc);
                }
            }
            // Then adds 20 ill yukkuri on the diagonal: index minus 10 runs from -10 to 9, so both
            // X and Y go from 15 to 34. Their illness starts at 600, above the 160 to 359 given by
            // later infections.
            int illnessNum = 20;
            for (int index = 0; index < illnessNum; index++)
            {
                Yukkuri yu = new Yukkuri();
                yu.Age = random.Next(10) + 10;
                yu.illness = 600;
                yu.X = 25 + (index - illnessNum / 2);
                yu.Y = 25 + (index - illnessNum / 2);
                int type = random.Next(2);
                yu.race = type == 0 ? Race.Reimu : Race.Marisa;
                Sprite.Characters.Yukkuri usc = new Sprite.Characters.Yukkuri(yu);
                InstancesYukkuri.Add(yu);
                AddCharacter(usc);
            }
             
            StartStoryBoard.Begin();
        }

        //終了処理
        private void UnInitializeBall()
        {
        }

        //ステージ開始
        private void StartStage()
        {
            ToBeSetting();
        }

        /// <summary>
        /// Each ToBe* method resets substatus so the next phase starts its own frame count from 0.
        /// </summary>
        private void ToBeSetting()
        {
            substatus = 0;
            status = Status.Setting;
        }

        private void ToBeStart()
        {
            substatus = 0;
            status = Status.Start;
        }

        private void ToBeGaming()
        {
            substatus = 0;
            status = Status.Gaming;
        }


        private void ToBeGameOver()
        {
            substatus = 0;
            status = Status.GameOver;

            //ゲームオーバーを描く画面作成
            CanvasGameOver.Visibility = Visibility.Visible;
        }

        #endregion

        private void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            GameLoop();
        }

        //============================================================
        #region 更新
        private void Update()
        {
            // Advances the shared counter modulo 10, and the full simulation step runs only when
            // it wraps to 0. ToBeGaming sets it to 0 first, so the first step runs on the tenth
            // Update and one runs every 10 Gaming frames after that.
            substatus = ++substatus % 10;
            if (substatus == 0)
            {
                //初期化
                for (int y = 0; y < StageHeight; y++)
                    for (int x = 0; x < StageWidth; x++)
                        yukkuriMatrix[x, y] = new List<Yukkuri>();

                // Picks one of five moves: 0 stays, 1 up, 2 down, 3 left, 4 right. A move off the
                // board is refused and drawn again, and because case 0 always succeeds the loop
                // ends. Each yukkuri moves at most one cell per step.
                foreach (Yukkuri yu in InstancesYukkuri)
                {
                    bool yuFlag = false;
                    int yuWay;
                    do
                    {
                        yuWay = random.Next(5);
                        switch (yuWay)
                        {
                            case 0: yuFlag = true; break;
                            case 1: if (yu.Y != 0) { yu.Y--; yuFlag = true; } break;
                            case 2: if (yu.Y != StageHeight - 1) { yu.Y++; yuFlag = true; } break;
                            case 3: if (yu.X != 0) { yu.X--; yuFlag = true; } break;
                            case 4: if (yu.X != StageWidth - 1) { yu.X++; yuFlag = true; } break;
                        }
                    } while (!yuFlag);
                    // yuWay is cast straight to YuWay, so the YuWay order must match the cases 0
                    // to 4 above.
                    yu.way = (Yukkuri.YuWay)yuWay;
                    // Cell lists are filled right after each move, so the scan below sees the
                    // final positions.
                    yukkuriMatrix[yu.X, yu.Y].Add(yu);
                }

                //感染したゆっくりカウント初期化
                this.numIll = 0;

                for (int y = 0; y < StageHeight; y++)
                {
                    for (int x = 0; x < StageWidth; x++)
                    {
                        // Only cells shared by two or more yukkuri can spread illness or breed.
                        if (yukkuriMatrix[x, y].Count > 1)
                        {
                            //大人ゆっくり（しゅしょうりょ/おぜうりょ）数
                            int Reimu = 0;
                            int Marisa = 0;
                            int illness = 0;
                            //誕生可能数（しゅしょうりょ/おぜうりょ）数
                            int numKid = 0;
                            // Healthy yukkuri aged 20 or more count as adults of their race; ill
                            // ones are counted in both illness and numIll.
                            foreach (Yukkuri yu in yukkuriMatrix[x, y])
                            {
                                if (yu.illness == 0)
                                {
                                    if (yu.Age >= 20)
                                    {
                                        if (yu.race == Race.Reimu) Reimu++;
                                        else Marisa++;
                                    }
                                    numKid++;
                                }
                                else
                                {
                                    this.numIll++;
                                    illness++;
                                }
                            }
                            // Each healthy yukkuri in a cell that held an ill one before this loop
                            // is infected when a roll of 0 to 999 is below probabilityContagion. A
                            // slider value of 50 makes rolls 0 to 49 hit, a 5% chance. New illness
                            // values are 160 to 359, and each infection adds scoreContagion.
                            foreach (Yukkuri yu in yukkuriMatrix[x, y])
                            {
                                if (illness > 0 && yu.illness == 0)
                                {
                                    int testIllness = random.Next(1000);
                                    if (testIllness < probabilityContagion)
                                    {
                                        yu.illness = random.Next(200) + 160;
                                        score += scoreContagion;
                                        this.numIll++;
                                    }
                                }
                            }
                            // The number of pairs is the smaller adult count, so 3 Reimu and 1
                            // Marisa give one pair. Each pair has a probabilityKids in 100 chance,
                            // 7%, of a newborn of random race at Age 0 in the same cell.
                            int createBabyNum = Reimu < Marisa ? Reimu : Marisa;
                            for (int index = 0; index < createBabyNum; index++)
                            {
                                int test = random.Next(100);
                                if (test < probabilityKids)
                                {
                                    Yukkuri yu = new Yukkuri();
                                    yu.Age = 0;
                                    yu.X = x;
                                    yu.Y = y;
                                    int type = random.Next(2);
                                    yu.race = type == 0 ? Race.Reimu : Race.Marisa;
                                    Sprite.Characters.Yukkuri usc = new Sprite.Characters.Yukkuri(yu);
                                    InstancesYukkuri.Add(yu);
                                    // Adding to this cell's list is allowed here because the loops
                                    // over it have finished.
                                    yukkuriMatrix[x, y].Add(yu);
                                    AddCharacter(usc);
                                    Play(SETYPE.Yukkyurisityeittene);
                                }
                            }
                        }
                    }
                }
                // An ill yukkuri dies when a roll of 0 to 999 is at or below probabilityVirulence
                // / 4, using integer division. Virulence 100 gives a bound of 25, so rolls 0 to 25
                // kill, 26 in 1000; with virulence 0 a roll of 0 still kills.
                foreach (Yukkuri yu in InstancesYukkuri)
                {
                    if (yu.illness > 0)
                    {
                        int die = random.Next(1000);
                        if (die <= probabilityVirulence/4)
                        {
                            score += scoreKill;
                            // Deaths are only recorded here, because removing from
                            // InstancesYukkuri inside this foreach would make the enumerator
                            // throw. RemoveObjects removes them after Check, and the dead one
                            // still gets its Update this step.
                            this.InstancesYukkuri2Del.Add(yu);
                            CreateDeadYukkuri(yu);
                            KillNum++;
                        }
                    }
                    yu.Update();
                }

                // Effects advance only on step frames, while yukkuri are updated on every frame.
                foreach (Effect ef in InstancesEffect)
                {
                    ef.Update();
                }

            }
            else{
                foreach (Yukkuri yu in InstancesYukkuri)
                {
                    yu.Update();
                }
            }


            // Clears the click at the end of the frame, after the yukkuri have had their Update
            // with it.
            if (Clicked)
            {
                Clicked = false;
                LastClicked = false;
            }

            // timeCount repeats 1,2,1,2,2,2 and takes 10 over every six frames, so a time of 6000
            // lasts 3600 Gaming frames before Check sees zero.
            time -= timeCount[frame % (ulong)timeCount.Length];

            frame++;
        }


        /// <summary>
        /// Turns a dead yukkuri into a DeadYukkuri effect at its cell's pixel position, the cell
        /// times 60, on the effect canvas and plays its sound. The live yukkuri is removed
        /// separately through InstancesYukkuri2Del.
        /// </summary>
        private void CreateDeadYukkuri(Yukkuri yu)
        {
            DeadYukkuri dyu = new DeadYukkuri();
            dyu.race = yu.race;
            dyu.position.X = yu.X * SquareW;
            dyu.position.Y = yu.Y * SquareH;
            YuPandemic.Sprite.Effects.DeadYukkuri usc = new YuPandemic.Sprite.Effects.DeadYukkuri(dyu);
            InstancesEffect.Add(dyu);
            AddEffect(usc);
            Play(GameScreen.SETYPE.Yukkuridekinaiyo);
        }


        /// <summary>
        /// Runs after Update each Gaming frame, and either time at or below zero or no ill yukkuri
        /// ends the game. When both hold in one frame, the second message replaces the first.
        /// </summary>
        void Check()
        {
            if (time <= 0)
            {
                TimeUpTextBlock.Text = "Time over.";
                ToBeGameOver();
            }

            // Recounted from the whole list, so the count kept during Update is overwritten; it
            // still includes yukkuri marked dead but not yet removed.
            numIll = 0;
            foreach (Yukkuri yu in InstancesYukkuri)
            {
                if (yu.illness > 0) numIll++;
            }

            if (numIll == 0)
            {
                TimeUpTextBlock.Text = "No Illness Yukkuri.";
                ToBeGameOver();
            }
        }
        #endregion
        //============================================================

        //============================================================
        #region 描画
        int probabilityVirulence;
        /// <summary>
        /// Contagion is compared as a chance in 1000 per roll; virulence is divided by 4 before the
        /// same kind of comparison. Both values come from the sliders.
        /// </summary>
        int probabilityContagion;
        int KillNum;
        int numIll;
        public Yukkuri Reisen, Eirin;
        private static int[] timeCount = {1,2,1,2,2,2};
        /// <summary>
        /// Zoom factors indexed by the truncated slider value, so that value must stay within 0 to
        /// 8.
        /// </summary>
        private static double[] Zoom = { 0.2, 0.4, 0.6, 0.7, 0.8, 1, 1.5, 2, 4 };


        /// <summary>
        /// Runs once per rendered frame in every status. It maps the scroll position onto the tile
        /// grid and sets zoom and pan, then advances the current status, then refreshes the
        /// counters.
        /// </summary>
        private void GameLoop()
        {
            //スケール設定
            double scale = this.SiderZoom.Value; //ズームスライダーから
            ScaleTransform scaleTransform = new ScaleTransform();
            scaleTransform.CenterX = 0;
            scaleTransform.CenterY = 0;

            int y = 0;//beginning y of viewWindow on basisFlame
            // bodyIndexX and bodyIndexY are the board cell shown in screen cell (x, y). With the
            // default scroll values 40 and 35, screen column 0 and screen row 0 both show board
            // cell 15. Screen columns 35 to 49 and rows 35 to 39 fall past the board and get
            // type0.
            int bodyIndexY = (int)this.ScrollBarV.Value - 20;
            while (y < viewHeight)
            {
                int x = 0;//beginning x of viewWindow on basisFlame
                int bodyIndexX = (int)this.ScrollBarH.Value - 25;
                while (x < StageWidth)
                {
                    BG bg = InstanceBG[x, y];
                    if (bodyIndexY < 0 || bodyIndexX < 0 || bodyIndexY >= StageHeight || bodyIndexX >= StageWidth)
                        bg.Type = BG.ImageType.type0;
                    else
                        bg.Type = background[bodyIndexX, bodyIndexY];
                    x++;
                    bodyIndexX++;
                }
                y++;
                bodyIndexY++;
            }

            // The zoom scales the whole screen canvas about its top-left corner.
            scaleTransform.ScaleX = Zoom[(int)scale];
            scaleTransform.ScaleY = Zoom[(int)scale];
            CanvasScreen.RenderTransform = scaleTransform;

            //移動
            TranslateTransform translateTransform = new TranslateTransform();
            // Characters and effects use board pixel coordinates, so they are shifted by the first
            // visible cell times 60 to line up with the retyped tiles. With an H value of 40 the
            // shift is -900 pixels.
            translateTransform.X = -((int)this.ScrollBarH.Value - 25) * SquareW;//等倍考慮
            translateTransform.Y = -((int)this.ScrollBarV.Value - 20) * SquareH;//等倍考慮
            EffectCanvas.RenderTransform = translateTransform;
            CharactersCanvas.RenderTransform = translateTransform;


            /* Update */
            if (status == Status.Gaming)
            {
                // Check must see the counts after this step, and RemoveObjects runs last so
                // nothing is removed while Update is iterating.
                Update();
                Check();
                //消去を行う
                RemoveObjects();
            }
            else if (status == Status.GameOver)
            {
                // GameOver waits 60 frames before leaving the screen, counting from the reset in
                // ToBeGameOver.
                substatus++;
                if (substatus == 60)
                {
                    //ゲームループを外す
                    CompositionTarget.Rendering -= new EventHandler(CompositionTarget_Rendering);

                    //ハイスコアの計算とゲームオーバー画面の呼び出し
                    PageSwitcher parent = Parent as PageSwitcher;
                    GameOver gameOver = new GameOver(parent);
                    gameOver.Score = score;
                    // The score is compared as an unsigned number with the stored text, which
                    // ReadHighScore fills in.
                    uint scored = (uint)score;
                    // The high score is kept as text with thousands separators, e.g. "60,000".
                    // AllowThousands parses it with the invariant culture, and N0 with the
                    // invariant culture writes it back in the same form.
                    uint highScored = uint.Parse(HighScore._highestScore, System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture);
                    if (scored > highScored)
                    {
                        HighScore._highestScore = score.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
                        HighScore.WriteOutHighScore();
                        gameOver.IsNewHighScore = true;
                    }

                    parent.Navigate(gameOver);
                }
            }
            else if (status == Status.Start)
            {
                // InitializeInstances runs once, on the first Start frame, and 60 frames later the
                // game switches to Gaming.
                if (substatus == 0) InitializeInstances();

                substatus++;
                if (substatus == 60)
                {
                    ToBeGaming();
                }

            }

            //ビューへ表示
            TextBlockKillNum.Text = KillNum.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
            TextBlockContagionNum.Text = numIll.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
            TextBlockScore.Text = score.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
            // time holds hundredths, so 4523 shows as 0:45.23: time / 6000 gives minutes, (time /
            // 100) % 60 gives seconds and time % 100 gives hundredths.
            TextBlockTime.Text = string.Format("{0}:{1:00}.{2:00}", time / 6000, (time / 100) % 60, time % 100);
        }

        /// <summary>
        /// The helpers below add controls to or remove them from each layer's canvas, and sprites
        /// and effects are drawn only while they are children of those canvases.
        /// </summary>
        public void AddBackground(UserControl usercontrol)
        {
            BackgroundCanvas.Children.Add(usercontrol);
        }

        public void RemoveBackground(UserControl usercontrol)
        {
            BackgroundCanvas.Children.Remove(usercontrol);
        }

        public void AddForeground(UserControl usercontrol)
        {
            ForegroundCanvas.Children.Add(usercontrol);
        }

        public void AddCharacter(UserControl usercontrol)
        {
            CharactersCanvas.Children.Add(usercontrol);
        }

        public void RemoveCharacter(UserControl usercontrol)
        {
            CharactersCanvas.Children.Remove(usercontrol);
        }

        public void AddEffect(UserControl usercontrol)
        {
            EffectCanvas.Children.Add(usercontrol);
        }

        public void RemoveEffect(UserControl usercontrol)
        {
            EffectCanvas.Children.Remove(usercontrol);
        }
        #endregion

        //============================================================
        #region イベントハンドラー

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Records the click point and keeps the previous click state in LastClicked.
            ClickPoint = e.GetPosition(this);
            LastClicked = Clicked;
            Clicked = true;
        }

        /// <summary>
        /// Runs after Check each Gaming frame and takes every recorded yukkuri and effect off its
        /// canvas and out of its list.
        /// </summary>
        private void RemoveObjects()
        {
            foreach (Yukkuri yu in this.InstancesYukkuri2Del)
            {
                RemoveCharacter(yu.usercontrol);
                InstancesYukkuri.Remove(yu);
            }
            foreach (Effect ef in this.InstancesEffect2Del)
            {
                Instance.RemoveEffect(ef.usercontrol);
                InstancesEffect.Remove(ef);
            }
        }
        /// <summary>
        /// Opens the four embedded sound streams once the control loads; Play reads these fields.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            System.Reflection.Assembly asm = this.GetType().Assembly;
            SoundGehogeho = asm.GetManifestResourceStream("YuPandemic.SE.gehogeho.mp3");
            SoundYukkuridekinaiyo = asm.GetManifestResourceStream("YuPandemic.SE.yukkuridekinaiyo.mp3");
            SoundYukkurisiteittene = asm.GetManifestResourceStream("YuPandemic.SE.yukkurisiteittene.mp3");
            SoundYukkyurisityeittene = asm.GetManifestResourceStream("YuPandemic.SE.yukkyurisityeittene.mp3");  
            
        }

        /// <summary>
        /// Plays a sound effect by creating a new MediaElement for it, so one sound can overlap
        /// with itself up to the limit below.
        /// </summary>
        public void Play(SETYPE type)
        {
            Stream sestream = null;
            switch (type)
            {
                case SETYPE.Gehogeho: sestream = SoundGehogeho; break;
                case SETYPE.Yukkuridekinaiyo: sestream = SoundYukkuridekinaiyo; break;
                case SETYPE.Yukkurisiteittene: sestream = SoundYukkurisiteittene; break;
                case SETYPE.Yukkyurisityeittene: sestream = SoundYukkyurisityeittene; break;
            }

            // No more than 4 copies of one sound play at once. The count goes back down in
            // me_MediaEnded when a copy finishes or fails.
            if (PlayCount[(int)type] > 3)
                return;
            PlayCount[(int)type]++;

            MediaElement me_hit = new MediaElement();
            // Tag stores the sound type so me_MediaEnded knows which counter to lower.
            me_hit.Tag = type;
            me_hit.Volume = 0.2;
            me_hit.SetSource(sestream);
            me_hit.MediaEnded += new RoutedEventHandler(me_MediaEnded);
            // The element is added to LayoutRoot for playback and removed again when it ends or
            // fails.
            LayoutRoot.Children.Add(me_hit);

            me_hit.MediaFailed += new EventHandler<ExceptionRoutedEventArgs>(me_MediaFailed);
            me_hit.Play();
        }

        /// <summary>
        /// A failed copy is treated like a finished one, so its slot in PlayCount is freed.
        /// </summary>
        private void me_MediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
            me_MediaEnded(sender, e);
        }

        private void me_MediaEnded(object sender, RoutedEventArgs e)
        {
            MediaElement temp = sender as MediaElement;
            PlayCount[(int)temp.Tag]--;
            LayoutRoot.Children.Remove(temp);
        }

        /// <summary>
        /// One running count per sound type, sized by SETYPE.MAX.
        /// </summary>
        private int[] PlayCount = new int[(int)SETYPE.MAX];

        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            // Uses the last stylus point reported for the move as the current pointer position.
            StylusPointCollection points = e.StylusDevice.GetStylusPoints(this);
            StylusPoint point = points[points.Count - 1];
            CurrentMousePosition.X = point.X;
            CurrentMousePosition.Y = point.Y;
        }

        /// <summary>
        /// Hides the settings panel, takes both slider values and moves to Start; GameLoop then
        /// places the yukkuri on its next frame.
        /// </summary>
        private void ButtonStart_Click(object sender, RoutedEventArgs e)
        {
            CanvasInit.Visibility = Visibility.Collapsed;
            probabilityVirulence = (int)SliderVirulence.Value;
            probabilityContagion = (int)SliderContagion.Value;
            ToBeStart();
        }

        private void SliderContagion_ValueChanged(object sender, RoutedEventArgs e)
        {
            // Keeps the field and its label in step with the slider.
            probabilityContagion = (int)((Slider)sender).Value;
            TextBlockContagionValue.Text = probabilityContagion.ToString();
        }

        private void SliderVirulence_ValueChanged(object sender, RoutedEventArgs e)
        {
            probabilityVirulence = (int)((Slider)sender).Value;
            TextBlockVirulenceValue.Text = probabilityVirulence.ToString();
        }
        #endregion

        /// <summary>
        /// One list of yukkuri per board cell, indexed [X, Y]; Update replaces all of them at the
        /// start of each step.
        /// </summary>
        private List<Yukkuri>[,] yukkuriMatrix = new List<Yukkuri>[StageWidth, StageHeight];
    }

    /// <summary>
    /// Keeps the best score as formatted text. ReadHighScore loads it and decides whether isolated
    /// storage works, and WriteOutHighScore saves to that storage or, if it failed, to dummy in
    /// memory.
    /// </summary>
    public class HighScore
    {
        //最初の値
        private const string DefaultValue = "60,000";
        /// <summary>
        /// In-memory copy used only when isolated storage cannot be used.
        /// </summary>
        private static string dummy = DefaultValue;
        //固い記憶域が使えるかどうかの判別をする
        private static bool IsIsolatedStorageEnabled = false;
        public static readonly string _fileName = "YuPandemic_highscore.txt";
        public static string _highestScore;

        public static void WriteOutHighScore()
        {

            //もし固い記憶装置使用可能ならば書き込む
            if (IsIsolatedStorageEnabled)
            {
                using (IsolatedStorageFile isolatedStorageFile = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    // FileMode.Create truncates any earlier file, so the file holds only the
                    // latest score line.
                    using (IsolatedStorageFileStream SaveFileStream = new IsolatedStorageFileStream(_fileName, FileMode.Create, isolatedStorageFile))
                    {
                        using (StreamWriter writer = new StreamWriter(SaveFileStream))
                        {
                            writer.WriteLine(_highestScore);
                        }
                    }
                }
            }
            else
            {
                //固い記憶域が使えなかったのでメモリ上に保持する
                dummy = _highestScore;
            }

        }

        /// <summary>
        /// Assumes the storage works, then falls back to memory and the default 60,000 if opening
        /// or reading throws.
        /// </summary>
        public static string ReadHighScore()
        {
            try
            {
                IsIsolatedStorageEnabled = true;
                using (IsolatedStorageFile isolatedStorageFile = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    // OpenOrCreate makes an empty file on the first run; ReadLine then returns
                    // null and the default is used.
                    using (IsolatedStorageFileStream isolatedStorageFileStream = new IsolatedStorageFileStream(_fileName, FileMode.OpenOrCreate, isolatedStorageFile))
                    {
                        using (StreamReader streamReader = new StreamReader(isolatedStorageFileStream))
                        {
                            string StreamedText = streamReader.ReadLine();

                            if (StreamedText != null)
                            {
                                _highestScore = StreamedText;
                            }
                            else
                            {
                                _highestScore = DefaultValue;
                            }
                        }
                    }
                }
            }
            catch
            {
                IsIsolatedStorageEnabled = false;
                _highestScore = DefaultValue;
            }

            return _highestScore;
        }
    }
}
