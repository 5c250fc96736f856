using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.IO;


namespace TorteRa
{
    /// <summary>
    /// Holds the state of the one running game in static fields and drives it through
    /// GameplayState. Initialize must run first, because nearly every method reads the size of
    /// GameplayRenderTarget.
    /// </summary>
    static class Gameplay
    {

        #region Variables...

        
        static RenderTarget2D GameplayRenderTarget; //Gameplay de la render target (la caja azul).
        static RenderTarget2D GameplayShadowsRenderTarget; // Render target de las sombras del gameplay. Se dibuja antes que el resto de elementos del GameplayRenderTarget.
        
        public static List<CBall> Balls; //Lista con todas las balls del gameplay (incluida la ball que está parada encima del paddle al empezar cada "live").
        public static List<CBrick> Bricks; //Lista con todos los bricks del gameplay.
        public static List<CBrick> WallBricks; //Lista con los bricks simbolizantes del muro.
        public static List<CRemovedBrick> RemovedBricks; //Lista con todos los bricks que se han roto y deben dibujarse mientras desaparecen.
        public static List<CBonus> FallingBonuses; //Lista con todas las cápsulas de los bonus que están cayendo.
        public static List<CBonus> ActiveBonuses; //Lista con todos los bonuses activos. Cuando el timer de un bonus llega a 0, el bonus desaparece de la lista.
        public static List<CLaserShot> LaserShots; //Lista con todse los disparos-láser.
        public static int PaddleRadius; //Radio del paddle. Pasa a ser una variable en lugar de una constante para que pueda cambiar de tamaño.
        public static int PaddleNewRadius; // Minimo 24, maximo 72. Nunca puede ser 0. PaddleRadio aumentará o disminuirá gradualmente 1 pixel cada frame hasta que coincida con el valor de PaddleNewRadius.
        public static Vector2 PaddlePosition; //Posición del paddle en la pantalla. El PaddlePosition.X es el centro horizontal del sprite del paddle. El PaddlePosition.Y es la parte de arriba del paddle.
        public static float BallsCurrentSpeed; //Velocidad actual de las balls. Variará cuando se aplique el bonus "Faster" o "Slower".
        public static EBallsSpeedState BallsCurrentSpeedState; // The ball's current speed state. It is a value of the EBallsSpeed enumeration.
        public static int PaddleLeftLimit; //Límite izquierdo del paddle. Desde Initialize() se calcula con la posición del primer ladrillo de la izquierda.
        public static int PaddleRightLimit; //Límite derecho del paddle. Desde Initialize() se calcula con la posición del último ladrillo de la derecha.
        public static bool Bonus_StickyPaddle; // Indica si el bonus "StickyPaddle" está activado.
        public static bool Bonus_Laser; // Indica si el bonus "Laser" está activado.
        public static bool Bonus_Wall; // Indica si el bonus "Wall" está activado.
        public static bool Bonus_Darkness; // Indica si el bonus "Darkness" está activado.
        public static bool Bonus_RedBall; // Indica si el bonus "RedBall" está activado.
        public static int Bonus_DarknessAlphaByteLevel; // 0 (transparente) al 255 (oscuridad total). Cuando actúa el bonus "Darkness" pasa a ser mayor que 0, e incelemtna progresivamente hasta 255 mientras actúe el bonus. Cuando termina, decrementa progresivamente hasta 0.
        public static int LaserShotsIntervalFramesCounter; //Se decrementa 1 a cada Update() hasta llegar a 0. Indica si debe pasar el tiempo mínimo entre disparos de láser.
        public static int FramesWithouBreakingBricks; //Se incrementa en 1 por cada frame del gameplay en el que no se rompe ningún ladrillo. Si la variable llega a 960 (equivalente a 16 segundos) se llamará a DoMultiball() y se reiniciará esta variable, para que nunca haya balls que durante tanto tiempo no entren en el área de bricks.
        public static int TotalNumberOfBonuses; //El número total de bonuses que existen y que se calcula en Initialize(). Se usa para elegir aleatoriamente cada nuevo bonus.
        public static float GameplayAreaY; // Posición de vertical del área del juego (la caja azul). 720 cuando está escondida por debajo de la pantalla, 720 menos la altura de la caja cuando está en su posición normal durante el juego.
        public static float GameplayAreaYStep; // Por defecto es 0. Para cuando la caja azul debe desplazarse por la pantalla (hacia arriba o hacia abajo) se incrementa gradualmente de 0.0 a 1.0. Se usará el operador SmoothStep para convertir este valor comprendido entre 0.0 y 1.0 posiciones más realistas durante un desplazamiento suabe.
        public static float LevelTextFadeStep; // Aumenta gradualmente desde 0 hasta 2.0 y luego disminuye hasta 0. Se aplica un smooth con SmoothStep() para el fade-in y fade-out del nombre del nivel.
        public static float GameElementsFadeStep; // Aumenta gradualmente desde 0 hasta 1.0 o disminuye desde 1.0 hasta 0 cuando los elementos del gameplay deben aparecer/desaparecer progresivamente. Se aplica un smooth con SmoothStep() para el fade-in y fade-out de esos elementos.
        public static float GameElementsFadeAlpha; // Tiene el valor de calcular SmoothStep() con GameElementsFadeStep.
        public static float BackgroundFadeAlpha; // Disminuye desde 1.0 hasta 0 durante la transición al empezar una partida.
        public static int CurrentLevel; // Nivel actual.
        public static Texture2D LevelBackground; // Imagen de fondo para el nivel actual.
        public static CSaveSlot SaveSlot; // Apunta al save slot con el que se ha iniciado el juego.
        public static int LevelStartingBricks; // Número de ladrillos rompibles al empezar el nivel actual.
        public static bool GameWasCompletedBefore; // Indica si el juego ya estaba completado antes de completarlo esta vez.
        
        #endregion //Variables...
        
        #region Propiedades...
        
        // Properties for the variables.

        static long PScore; // It holds the real value of the Score property.
        /// <summary>
        /// Negative values clamp to 0, so penalties never make the score negative. The cap is half
        /// of long.MaxValue, so adding points to a capped score still fits in a long before the
        /// setter clamps it again.
        /// </summary>
        public static long Score
        {
            set
            {
                if (value < 0)
                {
                    PScore = 0;
                }
                else if (value > long.MaxValue / 2)
                {
                    PScore = long.MaxValue / 2;
                }
                else
                {
                    PScore = value;
                }
            }
            get
            {
                return PScore;
            }
        }

        static int PLives; // It holds the real value of the Lives property.
        /// <summary>
        /// Exposed as long but stored in an int. Values above int.MaxValue are clamped and
        /// negatives become 0. Lives counts spare lives: losing the last ball with 0 spare lives
        /// ends the game.
        /// </summary>
        public static long Lives
        {
            set
            {
                if (value < 0)
                {
                    PLives = 0;
                }
                else if (value > int.MaxValue)
                {
                    PLives = int.MaxValue;
                }
                else
                {
                    PLives = (int)value;
                }
            }
            get
            {
                return PLives;
            }
        }

        public static EGameplayState PreviousGameplayState = EGameplayState.NoGame; // The state of the game before the current state.
        
        static EGameplayState PGameplayState; // It contains the actual value of the property.
        /// <summary>
        /// Every assignment, even of the same value, copies the old state into
        /// PreviousGameplayState. Assigning twice in one frame therefore loses the earlier previous
        /// state.
        /// </summary>
        public static EGameplayState GameplayState
        {
            set
            {
                Gameplay.PreviousGameplayState = PGameplayState;
                PGameplayState = value;
            }
            get
            {
                return PGameplayState;
            }
        }
        
        #endregion // Propiedades...

        #region Métodos...

        /// <summary>
        /// Sizes everything from the brick grid: 15 brick widths by 28 brick heights. GetBrickX(15)
        /// is 15W - W/2, and adding W/2 gives exactly 15W whatever W is.
        /// </summary>
        public static void Initialize()
        {
            int totalBoardWidth = GetBrickX(15) + CBrick.Width / 2;
            int totalBoardHeight = GetBrickY(28);

            Gameplay.GameplayRenderTarget = new RenderTarget2D(Globals.GameInstance.GraphicsDevice, totalBoardWidth, totalBoardHeight);
            Gameplay.GameplayShadowsRenderTarget = new RenderTarget2D(Globals.GameInstance.GraphicsDevice, totalBoardWidth, totalBoardHeight);

            // Keeps the paddle between the inner edges of the half-width side borders. Its
            // leftmost pixel must stay right of W/2 - 1, and its rightmost pixel left of 15W -
            // W/2.
            Gameplay.PaddleLeftLimit = GetBrickX(1) - 1;
            Gameplay.PaddleRightLimit = GetBrickX(15);

            Gameplay.GameplayState = EGameplayState.NoGame;

            Gameplay.TotalNumberOfBonuses = 0;

            // Counts the named members of EBonusCode. CreateBonus draws a number from 0 to this
            // count minus one and casts it, so the enum values must run consecutively from 0.
            foreach(System.Reflection.FieldInfo fieldInfo in typeof(EBonusCode).GetFields())
            {
                if ( fieldInfo.IsLiteral )
                {
                    Gameplay.TotalNumberOfBonuses++;
                }
            }
        }

        /// <summary>
        /// Layout: a header string, two Int32 values that are skipped, then one Int32 per cell.
        /// Cells go row by row from row 1, and within each row from column 1 to
        /// RealLevelGridBrickWidth. Each cell holds an EBrickCode value or -1 for empty. Bricks are
        /// appended to Gameplay.Bricks, so that list must already exist. Disposing the reader also
        /// closes the stream.
        /// </summary>
        public static void LoadLevelBricksFromStream(Stream fileStream)
        {
            using (BinaryReader binaryReader = new BinaryReader(fileStream))
            {
                string text = binaryReader.ReadString();
                    
                // Version and minimum format version. Not used at the moment, they are just skipped.
                binaryReader.ReadInt32();
                binaryReader.ReadInt32();
                
                if (text != Constants.FileFormatHeader)
                {
                    throw new Exception("AZERROR: No es un archivo de nivel de Block Destruction (la cabecera no es correcta).");
                }

                // Es un archivo de niveles de Block Destruction, o por lo menos lo parece.

                for (int brickRow = 1; brickRow <= Constants.RealLevelGridBrickHeight; brickRow++)
                {
                    for (int brickCol = 1; brickCol <= Constants.RealLevelGridBrickWidth; brickCol++)
                    {
                        int brickLevelFileCode = binaryReader.ReadInt32();
                        if (brickLevelFileCode != -1) // -1 is an empty cell.
                        {
                            // The code is cast to EBrickCode without a range check.
                            Gameplay.Bricks.Add(new CBrick(Gameplay.CreateBrickRectangle(brickCol, brickRow), (EBrickCode)brickLevelFileCode));
                        }
                    }
                }

                binaryReader.Close();
            }
        }
        
        static public void LoadGameDataFromSaveSlot()
        {
            Gameplay.CurrentLevel = Gameplay.SaveSlot.Level;
            Gameplay.Lives = Gameplay.SaveSlot.Lives;
            Gameplay.Score = Gameplay.SaveSlot.Score;
        }
        
        static public void SaveGameDataToSaveSlot()
        {
            Gameplay.SaveSlot.Level = Gameplay.CurrentLevel;
            Gameplay.SaveSlot.Lives = Gameplay.Lives; 
            Gameplay.SaveSlot.Score = Gameplay.Score;
        }
        
        static public void StartNewGame(CSaveSlot saveSlot)
        {
            Gameplay.StartNewGame(saveSlot, null);
        }
        
        /// <summary>
        /// Lives and Score always come from the save slot; only the level can be overridden. The
        /// level itself loads later, when the background fade-out ends.
        /// </summary>
        static public void StartNewGame(CSaveSlot saveSlot, int? customLevel)
        {
            Gameplay.SaveSlot = saveSlot;
            Gameplay.LoadGameDataFromSaveSlot();
            if ( customLevel != null )
            {
                Gameplay.CurrentLevel = (int)customLevel;
            }
            Gameplay.BackgroundFadeAlpha = 1.0f;
            Gameplay.GameplayState = EGameplayState.BackgroundFadeOut;
        }

        /// <summary>
        /// Builds the border frame first and then appends the level bricks, so the border bricks
        /// always sit at the front of Bricks.
        /// </summary>
        static public void StartNewLevel()
        {
            // Create the borders bricks.
            Gameplay.Bricks = new List<CBrick>();
            for (int brickX = 1; brickX <= Constants.RealLevelGridBrickWidth; brickX++)
            {
                Gameplay.Bricks.Add(new CBrick(Gameplay.CreateBrickRectangle(brickX, 0), EBrickCode.Border));
            }
            for (int brickY = 0; brickY <= 28; brickY++)
            {
                Gameplay.Bricks.Add(new CBrick(Gameplay.CreateBrickRectangle(0, brickY), EBrickCode.Border));
                Gameplay.Bricks.Add(new CBrick(Gameplay.CreateBrickRectangle(15, brickY), EBrickCode.Border));
            }

            // Load the level bricks.
            
            if ( Globals.TestLevelFileName == null )
            {
                Gameplay.LoadLevelBricksFromStream(TitleContainer.OpenStream(Gameplay.GetLevelFileName(Gameplay.CurrentLevel)));
            }
            else // This is a level proving...
            {
                Gameplay.LoadLevelBricksFromStream(File.OpenRead(Globals.TestLevelFileName));
            }
            
            // Create the wall bricks.
            Gameplay.WallBricks = new List<CBrick>();
            for (int brickX = 1; brickX <= Constants.RealLevelGridBrickWidth; brickX++)
            {
                // Wall bricks live in their own list and join Bricks only when PutWall runs.
                Gameplay.WallBricks.Add(new CBrick(Gameplay.CreateBrickRectangle(brickX, Constants.BottomBorderGridY), EBrickCode.Unbreakable));
            }


            // Taken after loading and before any brick breaks. The trial limit in Update compares
            // against this count.
            LevelStartingBricks = BricksLeft();

            // Load the background image.
            try
            {
                // The default background is shared across levels, so only a texture loaded from a
                // file is disposed. Disposal happens before the new load, and the catch assigns
                // the default, so LevelBackground never keeps a disposed texture.
                if ( Gameplay.LevelBackground != null && Gameplay.LevelBackground != Textures.DefaultLevelBackground )
                {
                    Gameplay.LevelBackground.Dispose();
                }
                Stream backgroundStream;
                if (Globals.TestLevelFileName == null)
                {
                    backgroundStream = TitleContainer.OpenStream(Gameplay.GetLevelBackgroundFileName(Gameplay.CurrentLevel));
                }
                else // This is a level proving...
                {
                    backgroundStream = File.OpenRead(Path.ChangeExtension(Globals.TestLevelFileName, Constants.LevelBackgroundsExtension));
                }
                using (backgroundStream)
                {
                    Gameplay.LevelBackground = Texture2D.FromStream(Globals.GameInstance.GraphicsDevice, backgroundStream);
                }
            }
            catch
            {
                // Any failure opening or decoding the image, a missing file included, falls back
                // to the default background.
                Gameplay.LevelBackground = Textures.DefaultLevelBackground;
            }

            // Needs GameplayRenderTarget, and prepares the first life before the level text and
            // the box slide run.
            Gameplay.StartNewLive();
            
            Gameplay.GameplayAreaY = Constants.ScreenHeight;

            Gameplay.LevelTextFadeStep = 0.0f;
            Gameplay.GameplayState = EGameplayState.LevelTextFadeIn;
            GC.Collect();
            // Discards the time spent loading, so the game loop does not try to catch up with
            // extra updates afterwards.
            Globals.GameInstance.ResetElapsedTime();
        }

        static public string GetLevelFileName(int levelNumber)
        {
            // For example, with LevelFilesNumberWidth 3, level 7 gives "007" between the directory
            // and the extension. The invariant culture keeps the digits ASCII whatever the system
            // locale.
            return Constants.LevelsDirectory + Path.DirectorySeparatorChar + levelNumber.ToString(CultureInfo.InvariantCulture).PadLeft(Constants.LevelFilesNumberWidth, '0') + Constants.LevelsExtension;
        }
        
        static public string GetLevelBackgroundFileName(int levelNumber)
        {
            return Constants.LevelsDirectory + Path.DirectorySeparatorChar + levelNumber.ToString(CultureInfo.InvariantCulture).PadLeft(Constants.LevelFilesNumberWidth, '0') + Constants.LevelBackgroundsExtension;
        }
        
        /// <summary>
        /// Linear from BallsLevelSpeedOnFirstLevel at level 1 to BallsLevelSpeedOnLastLevel at
        /// Globals.LastLevel. LastLevel must be above 1 for the division. For example, speeds 4 and
        /// 8 with LastLevel 5 add 1 per level, so level 3 gets 6. Levels past LastLevel keep the
        /// same slope and get faster.
        /// </summary>
        public static float GetBallsLevelSpeed()
        {
            int LAST_LEVEL_RELATIVE_TO_BASE = Globals.LastLevel - 1;
            float SPEED_INCREMENT_PER_LEVEL = (Constants.BallsLevelSpeedOnLastLevel - Constants.BallsLevelSpeedOnFirstLevel) / LAST_LEVEL_RELATIVE_TO_BASE;
             
            return Constants.BallsLevelSpeedOnFirstLevel + (Gameplay.CurrentLevel - 1) * SPEED_INCREMENT_PER_LEVEL;
        }

        /// <summary>
        /// Resets the per-life state: bonuses, shots, paddle size and ball speed return to the
        /// level defaults, and one ball starts stuck to the paddle centre. Bricks and score are
        /// left untouched.
        /// </summary>
        public static void StartNewLive()
        {
            Gameplay.PaddleRadius = Constants.PaddleStartingRadius;
            Gameplay.PaddleNewRadius = Gameplay.PaddleRadius;

            Gameplay.PaddlePosition.X = Gameplay.GameplayRenderTarget.Width / 2;
            Gameplay.PaddlePosition.Y = Gameplay.GetBrickY(Constants.PaddleGridY);

            Gameplay.RemovedBricks = new List<CRemovedBrick>();
            Gameplay.FallingBonuses = new List<CBonus>();
            Gameplay.ActiveBonuses = new List<CBonus>();
            Gameplay.LaserShots = new List<CLaserShot>();

            Gameplay.Bonus_StickyPaddle = false;
            Gameplay.Bonus_Laser = false;
            Gameplay.Bonus_Wall = false;
            Gameplay.Bonus_Darkness = false;
            Gameplay.Bonus_RedBall = false;
            Gameplay.Bonus_DarknessAlphaByteLevel = 0;

            Gameplay.LaserShotsIntervalFramesCounter = 0;
            Gameplay.FramesWithouBreakingBricks = 0;

            Gameplay.BallsCurrentSpeed = Gameplay.GetBallsLevelSpeed();
            Gameplay.BallsCurrentSpeedState = EBallsSpeedState.Normal;

            Gameplay.Balls = new List<CBall>();
            CBall newBall = new CBall();
            newBall.Position.X = Gameplay.PaddlePosition.X;
            // Two pixels above the collision radius, so the new ball does not touch the paddle
            // rectangle, which starts at PaddlePosition.Y.
            newBall.Position.Y = Gameplay.PaddlePosition.Y - Constants.BallCollisionRadius - 1 - 1;
            newBall.IsStuckToPaddle = true;
            newBall.StuckToPaddleDistance = 0;
            // A distance of 0 counts as the right side, so the first launch goes up and to the
            // right at the steepest allowed angle.
            newBall.SpeedVector = Gameplay.GetBottomCollisionWithPaddleSpeedVector(newBall.StuckToPaddleDistance);
            Gameplay.Balls.Add(newBall);

            Gameplay.GameElementsFadeStep = 0.0f;
            Gameplay.GameElementsFadeAlpha = 0.0f;
            
            Gameplay.RemoveWall(); // For sure, so if the player lost a life with wall bonus active, the balls will not collide with the wall in the next live.
        }

        /// <summary>
        /// Column n spans n*W - W/2 to n*W + W/2. Columns 0 and 15 therefore show only their inner
        /// half inside the render target.
        /// </summary>
        static public int GetBrickX(int brickX)
        {
            return -CBrick.Width / 2 + brickX * CBrick.Width;
        }
        static public int GetBrickY(int brickY)
        {
            return brickY * CBrick.Height;
        }
        static public Rectangle CreateBrickRectangle(int brickGridX, int brickGridY)
        {
            return new Rectangle(GetBrickX(brickGridX), GetBrickY(brickGridY), CBrick.Width, CBrick.Height);
        }

        /// <summary>
        /// The width is 2 * PaddleRadius + 1, with the centre pixel shared. For example, radius 24
        /// gives 49 pixels, from X - 24 to X + 24.
        /// </summary>
        public static Rectangle CreatePaddleRectangle(Vector2 paddlePosition)
        {
            return new Rectangle((int)paddlePosition.X - Gameplay.PaddleRadius, (int)paddlePosition.Y, Gameplay.PaddleRadius * 2 + 1, Textures.PaddleMiddle.Height);
        }

        public static void DrawStringMonospacedWithShadow(SpriteBatch MySpriteBatch, SpriteFont font, string text, Vector2 location, int characterWidth, Color color)
        {
            DrawStringMonospaced(MySpriteBatch, font, text, location, characterWidth, color, true);
        }
        
        public static void DrawStringMonospaced(SpriteBatch MySpriteBatch, SpriteFont font, string text, Vector2 location, int characterWidth, Color color)
        {
            DrawStringMonospaced(MySpriteBatch, font, text, location, characterWidth, color, false);
        }
        
        /// <summary>
        /// Each character is centred in a cell of characterWidth pixels. For example, a cell of 20
        /// and a glyph 12 wide give an offset of 4. Convert.ToInt32 rounds halves to even, so an
        /// offset of 4.5 becomes 4.
        /// </summary>
        public static void DrawStringMonospaced(SpriteBatch MySpriteBatch, SpriteFont font, string text, Vector2 location, int characterWidth, Color color, bool shadow)
        {
            for (int letterIndex = 0; letterIndex <= text.Length - 1; letterIndex++)
            {
                float letterWidth = font.MeasureString(text[letterIndex].ToString()).X;
                Vector2 location2 = new Vector2(location.X + letterIndex * characterWidth + Convert.ToInt32((characterWidth - letterWidth) / 2.0f), location.Y);
                if (shadow)
                {
                    Gameplay.DrawStringWithShadow(MySpriteBatch, font, text[letterIndex].ToString(), location2, color);
                }
                else
                {
                    MySpriteBatch.DrawString(font, text[letterIndex].ToString(), location2, color);
                }
            }
        }

        public static void DrawBackground(SpriteBatch mySpriteBatch)
        {// Draw the background in the render target.
            
            // The <= bounds draw one extra partial tile in each direction so the whole target is
            // covered. For example, a 450-wide target with 200-wide tiles gets three columns
            // covering 600 pixels. This matters because Draw never clears GameplayRenderTarget.
            for (int y = 0; y <= Gameplay.GameplayRenderTarget.Height / Gameplay.LevelBackground.Height; y++)
            {
                for (int x = 0; x <= Gameplay.GameplayRenderTarget.Width / Gameplay.LevelBackground.Width; x++)
                {
                    mySpriteBatch.Draw(Gameplay.LevelBackground, new Vector2(x * Gameplay.LevelBackground.Width, y * Gameplay.LevelBackground.Height), Color.White);
                }
            }
        }

        public static void DrawBricks(SpriteBatch mySpriteBatch)
        {// Draw the bricks in the render target.

            Color color;
            
            foreach (CBrick brickIndex in Gameplay.Bricks)
            {
                if (brickIndex.Texture != null)
                {
                    color = Color.White;
                    // Only the wall bricks fade with the game elements; the level bricks stay
                    // fully opaque during fades.
                    if (Gameplay.GameElementsFadeAlpha != 1.0f && Gameplay.WallBricks.Contains(brickIndex))
                    {
                        color = color * Gameplay.GameElementsFadeAlpha;
                    }
                    mySpriteBatch.Draw(brickIndex.Texture, brickIndex.Rectangle, color);
                }
            }
        }

        public static void DrawFallingBonusWithShadow(SpriteBatch mySpriteBatch)
        {// The bonus of the falling bonuses capsules.
            
            // Shadows fade as the darkness rises: at level 255 they vanish, and at 0 they use the
            // full ShadowAlphaFloat.
            float baseDarknessAlphaByteLevel = (255 - Gameplay.Bonus_DarknessAlphaByteLevel) / 255.0f;
            
            // All shadows are drawn before any capsule, so no shadow lands on top of another
            // capsule.
            foreach (CBonus fallingBonusIndex in Gameplay.FallingBonuses)
            {// The shadow of the bonus.
                mySpriteBatch.Draw(fallingBonusIndex.Texture, fallingBonusIndex.Position + Gameplay.ShadowVector, Color.Black * (Constants.ShadowAlphaFloat * baseDarknessAlphaByteLevel * (fallingBonusIndex.AlphaByte / 255.0f) * Gameplay.GameElementsFadeAlpha));
            }
            
            foreach (CBonus fallingBonusIndex in Gameplay.FallingBonuses)
            {// The bonus image.
                mySpriteBatch.Draw(fallingBonusIndex.Texture, fallingBonusIndex.Position, Color.White * (fallingBonusIndex.AlphaByte / 255.0f * Gameplay.GameElementsFadeAlpha));
            }
        }

        /// <summary>
        /// The side borders are half a brick wide and the top border one brick tall, matching the
        /// half-visible border columns 0 and 15.
        /// </summary>
        public static void DrawBorders(SpriteBatch mySpriteBatch)
        { // Draw the borders in the render target.

            mySpriteBatch.Draw(Textures.Corner, new Rectangle(0, 0, CBrick.Width / 2, CBrick.Height), Color.White);
            mySpriteBatch.Draw(Textures.Corner, new Rectangle(Gameplay.GameplayRenderTarget.Width - CBrick.Width / 2, 0, CBrick.Width / 2, CBrick.Height), Color.White);
            mySpriteBatch.Draw(Textures.BorderVertical, new Rectangle(0, CBrick.Height, CBrick.Width / 2, Gameplay.GameplayRenderTarget.Height - CBrick.Height), Color.White);
            mySpriteBatch.Draw(Textures.BorderVertical, new Rectangle(Gameplay.GameplayRenderTarget.Width - CBrick.Width / 2, CBrick.Height, CBrick.Width / 2, Gameplay.GameplayRenderTarget.Height - CBrick.Height), Color.White);
            mySpriteBatch.Draw(Textures.BorderHorizontal, new Rectangle(CBrick.Width / 2, 0, Gameplay.GameplayRenderTarget.Width - CBrick.Width, CBrick.Height), Color.White);
        }

        public static void DrawPaddle(SpriteBatch mySpriteBatch)
        { // Draw the paddle in the render target.

            Texture2D paddleMiddleTexture = ( Gameplay.Bonus_Laser ? Textures.PaddleMiddle_Laser : Textures.PaddleMiddle );
            Texture2D paddleLeftTexture = ( Gameplay.Bonus_Laser ? Textures.PaddleLeft_Laser : Textures.PaddleLeft );
            Texture2D paddleRightTexture = ( Gameplay.Bonus_Laser ? Textures.PaddleRight_Laser : Textures.PaddleRight );
            
            Color color = Color.White * Gameplay.GameElementsFadeAlpha;
            Rectangle paddleRectangle = Gameplay.CreatePaddleRectangle(Gameplay.PaddlePosition);
        
            mySpriteBatch.Draw(paddleMiddleTexture, paddleRectangle, color);
            mySpriteBatch.Draw(paddleLeftTexture, new Vector2(paddleRectangle.X, paddleRectangle.Bottom - paddleLeftTexture.Height), color);
            mySpriteBatch.Draw(paddleRightTexture, new Vector2(paddleRectangle.Right - paddleRightTexture.Width, paddleRectangle.Bottom - paddleRightTexture.Height), color);

            if ( Gameplay.Bonus_StickyPaddle )
            {
                // The sticky overlay is inset by one pixel on each side of the paddle.
                mySpriteBatch.Draw(Textures.PaddleSticky, new Rectangle(paddleRectangle.X + 1, paddleRectangle.Y, paddleRectangle.Width - 2, Textures.PaddleSticky.Height), color);
            }
        }

        public static void DrawBalls(SpriteBatch mySpriteBatch)
        { // Draw the balls in the render target.

            Texture2D ballTexture = ( Gameplay.Bonus_RedBall ? Textures.RedBall : Textures.Ball );
            
            foreach (CBall ballIndex in Gameplay.Balls)
            {
                // 8 is the offset that centres the ball sprite on its position.
                // CreatePaddleBoundaryRectangle uses the same 8 for a stuck ball's reach.
                mySpriteBatch.Draw(ballTexture, new Vector2(ballIndex.Position.X - 8, ballIndex.Position.Y - 8), Color.White * Gameplay.GameElementsFadeAlpha);
            }
        }

        public static void DrawRemovedBricks(SpriteBatch mySpriteBatch)
        {// The removed bricks that fall down.

            foreach (CRemovedBrick removedBrickIndex in Gameplay.RemovedBricks)
            {// Falling rotating bricks.
                // Drawn in screen coordinates, not into the gameplay target, so falling bricks can
                // leave the blue box. Draw calls this after the box has been composited.
                mySpriteBatch.Draw(removedBrickIndex.Texture, new Vector2(Constants.GameplayAreaX + removedBrickIndex.Position.X, Gameplay.GameplayAreaY + removedBrickIndex.Position.Y), Color.White * (removedBrickIndex.AlphaByte / 255.0f));
            }
        }
        
        public static void DrawLaserShots(SpriteBatch mySpriteBatch)
        {// Draw the shots of the laser on the render target.

            foreach (CLaserShot laserShotIndex in Gameplay.LaserShots)
            {
                mySpriteBatch.Draw(Textures.LaserShot, laserShotIndex.Position - new Vector2(Constants.LaserShotImageOffset, Constants.LaserShotImageOffset), Color.White * Gameplay.GameElementsFadeAlpha);
            }
        }
        
        /// <summary>
        /// The order sets the layering. Shadows go over the background, and the darkness covers
        /// only the bricks. Laser shots, borders, paddle, balls and capsules are drawn above the
        /// darkness and stay visible.
        /// </summary>
        public static void DrawGameplayArea(SpriteBatch mySpriteBatch)
        { // Draw the big area (balls, bricks, etc...) in the render target.

            Gameplay.DrawBackground(mySpriteBatch);
            
            // We draw the shadows over the background, before the bricks, paddle and balls themselves.
            mySpriteBatch.Draw(Gameplay.GameplayShadowsRenderTarget, Gameplay.ShadowVector, Color.Black * Constants.ShadowAlphaFloat);

            Gameplay.DrawBricks(mySpriteBatch);
            Gameplay.DrawDarkness(mySpriteBatch);
            Gameplay.DrawLaserShots(mySpriteBatch);
            Gameplay.DrawBorders(mySpriteBatch);
            Gameplay.DrawPaddle(mySpriteBatch);
            Gameplay.DrawBalls(mySpriteBatch);
            Gameplay.DrawFallingBonusWithShadow(mySpriteBatch);
        }

        public static void DrawDarkness(SpriteBatch mySpriteBatch)
        {
            if (Gameplay.Bonus_DarknessAlphaByteLevel > 0)
            {
                // Covers only the playing field inside the borders: half a brick in from each side
                // and one brick down from the top.
                mySpriteBatch.Draw(Textures.Black, new Rectangle(CBrick.Width / 2, CBrick.Height, Gameplay.GameplayRenderTarget.Width - CBrick.Width, Gameplay.GameplayRenderTarget.Height - CBrick.Height), Color.White * (Gameplay.Bonus_DarknessAlphaByteLevel / 255.0f));
            }
        }

        /// <summary>
        /// Draws the same shapes as the visible pass. Only their alpha matters, because the target
        /// is later drawn tinted black and offset by ShadowVector. Falling capsules draw their own
        /// shadows instead.
        /// </summary>
        static public void DrawGameplayAreaShadows(SpriteBatch mySpriteBatch)
        {// Draw in the render target the shapes that cast shadows.
            
            Gameplay.DrawBricks(mySpriteBatch); // Draw the bricks in the render target.
            Gameplay.DrawBorders(mySpriteBatch); // Draw the borders in the render target.
            Gameplay.DrawPaddle(mySpriteBatch); // Draw the paddle in the render target.
            Gameplay.DrawBalls(mySpriteBatch); // Draw the balls in the render target.
        }

        /// <summary>
        /// Each digit cell in LEDNumbersTexture is 20 pixels wide, with digit d at x = 20d. A null
        /// number draws only blank cells, even if illuminateAll is set. A number with more digits
        /// than requested is not cut and draws extra cells. A minus sign is not a digit, so it
        /// draws as a blank or lit cell.
        /// </summary>
        public static void DrawLEDNumber(SpriteBatch spriteBatch, long? number, int digits, bool illuminateAll, Vector2 position, Texture2D LEDNumbersTexture)
        {// position indicates the top left corner of the first digit.

            string stringNumber;

            if (number == null)
            {
                illuminateAll = false;
                stringNumber = "".PadLeft(digits); // When !number.HasValue the digits are spaces.
            }
            else
            {
                stringNumber = ((long)number).ToString(CultureInfo.InvariantCulture).PadLeft(digits);
            }

            for (int letterIndex = 0; letterIndex <= stringNumber.Length - 1; ++letterIndex)
            {
                if (System.Char.IsDigit(stringNumber[letterIndex]))
                {
                    // Subtracting 48, the character code of '0', gives the digit value.
                    spriteBatch.Draw(LEDNumbersTexture, position + new Vector2(20 * letterIndex, 0), new Rectangle(20 * (stringNumber[letterIndex] - 48), 0, 20, Constants.LEDNumberHeight), Color.White);
                }
                else
                {// If letter is not a digit (it is a space) we draw the all-illuminated digit or the empty digit.
                    // Cell 10 follows the ten digit cells. With illuminateAll, the padding reuses
                    // cell 0.
                    spriteBatch.Draw(LEDNumbersTexture, position + new Vector2(20 * letterIndex, 0), new Rectangle(20 * (illuminateAll ? 0 : 10), 0, 20, Constants.LEDNumberHeight), Color.White);
                }
            }
        }
        
        public static void DrawStringWithShadow(SpriteBatch mySpriteBatch, SpriteFont spriteFont, string text, Vector2 location, Color textColor)
        {
            // The shadow offset scales with font height: 5 pixels for a 34-pixel letter, so a
            // 17-pixel letter gets 2.5. Larger fonts stay capped at 5.
            const float DESIRED_PIXELS_IN_LETTER_SIZE = 34;
            const float SHADOW_DISTANCE_IN_DESIRED_PIXELS = 5;
            
            float letterHeight = spriteFont.MeasureString("H").Y;
            float shadowDistance = letterHeight * SHADOW_DISTANCE_IN_DESIRED_PIXELS / DESIRED_PIXELS_IN_LETTER_SIZE;
            if ( shadowDistance > SHADOW_DISTANCE_IN_DESIRED_PIXELS )
            {
                shadowDistance = SHADOW_DISTANCE_IN_DESIRED_PIXELS;
            }
            // The shadow alpha follows the text alpha, so fading text fades its shadow too.
            mySpriteBatch.DrawString(spriteFont, text, location + new Vector2(shadowDistance, shadowDistance), Gameplay.TextShadowColor * (textColor.A / 255.0f));
            mySpriteBatch.DrawString(spriteFont, text, location, textColor);
        }
        
        public static void DrawStringWithShadowCenteredInPoint(SpriteBatch MySpriteBatch, SpriteFont spriteFont, string Text, Vector2 Location, Color TextColor)
        {
            // The cast truncates half the text width, so the text starts on a whole pixel.
            Location.X = Location.X - (int)(spriteFont.MeasureString(Text).X / 2.0f);
            Gameplay.DrawStringWithShadow(MySpriteBatch, spriteFont, Text, Location, TextColor);
        }

        public static Vector2 ShadowVector = new Vector2(Constants.ShadowDistance, Constants.ShadowDistance); // The vector to draw shadows.
        public static Color TextShadowColor = new Color(50, 50, 50);

        public static void DrawScoreboard(SpriteBatch mySpriteBatch)
        {
            int scoreboardY = Constants.ScreenHeight - Gameplay.GameplayRenderTarget.Height + Constants.BorderSize;
            // The scoreboard sits right of the gameplay box. Its height leaves a margin of
            // scoreboardY at the top and at the bottom.
            Rectangle scoreboardRectangle = new Rectangle(Constants.GameplayAreaX + Gameplay.GameplayRenderTarget.Width + Constants.BorderSize, scoreboardY, Constants.ScreenWidth - Gameplay.GameplayRenderTarget.Width - Constants.BorderSize - 240, Constants.ScreenHeight - scoreboardY * 2);

            // Actual level.
            int actualLevelTextY = 118;
            Gameplay.DrawStringWithShadowCenteredInPoint(mySpriteBatch, Textures.ScoreboardBoldSpriteFont, Texts.Scoreboard_Level + Gameplay.CurrentLevel.ToString(), new Vector2(scoreboardRectangle.Center.X, scoreboardRectangle.Y + actualLevelTextY), Color.White);

            // Active items.
            int activeItemsTextHeight = Textures.ScoreboardSmallBoldSpriteFont.LineSpacing + 12;
            int activeItemsTextY = 286;
            int activeItemsY = activeItemsTextY - activeItemsTextHeight;
            Gameplay.DrawStringWithShadowCenteredInPoint(mySpriteBatch, Textures.ScoreboardSmallBoldSpriteFont, Texts.Scoreboard_ActiveItems, new Vector2(scoreboardRectangle.Center.X, activeItemsY), Color.White);
            int crono37x22TextWidth = (int)(Textures.ScoreboardSmallBoldSpriteFont.MeasureString("H").X * 0.65f);
            // Centres a row made of a 48-pixel icon, a 7-pixel gap and two timer digits.
            int activeItemX = scoreboardRectangle.X + (scoreboardRectangle.Width - 48 - 7 - crono37x22TextWidth * 2) / 2;
            Color color = Color.White * Gameplay.GameElementsFadeAlpha;
            // ActiveBonuses is null before the first life, and still holds the last game's list
            // until StartNewLive replaces it; hence both checks.
            if (Gameplay.ActiveBonuses != null && Gameplay.GameplayState != EGameplayState.BackgroundFadeOut )
            {
                foreach (CBonus activeBonusIndex in Gameplay.ActiveBonuses)
                {
                    mySpriteBatch.Draw(activeBonusIndex.Texture, new Vector2(activeItemX, activeItemsTextY), color);
                    // Shows whole seconds left. UpdateActiveBonuses ends a bonus in the frame this
                    // value reaches 0.
                    Gameplay.DrawStringMonospacedWithShadow(mySpriteBatch, Textures.ScoreboardSmallBoldSpriteFont, (activeBonusIndex.TimerFrames / Constants.StandardFramesPerSecond).ToString().PadLeft(2), new Vector2(activeItemX + 48 + 7, activeItemsTextY - 2), crono37x22TextWidth, color);
                    activeItemsTextY += 36;
                }
            }

            // Score.
            int scoreTextHeight = Textures.ScoreboardSmallBoldSpriteFont.LineSpacing + 12;
            int scoreTextY = scoreboardRectangle.Y + 447;
            int scoreY = scoreTextY - scoreTextHeight;
            Gameplay.DrawStringWithShadowCenteredInPoint(mySpriteBatch, Textures.ScoreboardSmallBoldSpriteFont, Texts.Scoreboard_Score, new Vector2(scoreboardRectangle.Center.X, scoreY), Color.White);
            Gameplay.DrawLEDNumber(mySpriteBatch, (int)Gameplay.Score, Constants.ScoreLEDDigits, false, new Vector2(scoreboardRectangle.X + (scoreboardRectangle.Width - 160) / 2, scoreTextY - 6), Textures.LEDNumbersGreen);

            // Lives.
            int liveIconWidth = Textures.ScoreboardLiveEnabled.Width;
            int livesXSeparation = (scoreboardRectangle.Width - liveIconWidth * 5) / 4;
            int firstLifeXInTopLives = scoreboardRectangle.X + (scoreboardRectangle.Width - (liveIconWidth * 5 + livesXSeparation * 4)) / 2;
            int firstLifeYInBottomLives = scoreboardRectangle.Bottom - Textures.ScoreboardLiveEnabled.Height;
            int firstLifeYInTopLives = firstLifeYInBottomLives - (int)(Textures.ScoreboardLiveEnabled.Height * 2.5f);
            int livesTextHeight = Textures.ScoreboardSmallBoldSpriteFont.LineSpacing + 12;
            int livesTextY = firstLifeYInTopLives - livesTextHeight;
            string livesText = Texts.Scoreboard_Lives;
            // The icons show at most ten lives; above ten, the count is also written after the
            // label.
            if (Gameplay.Lives > 10)
                livesText = livesText + " " + Gameplay.Lives;
            Gameplay.DrawStringWithShadowCenteredInPoint(mySpriteBatch, Textures.ScoreboardSmallBoldSpriteFont, livesText, new Vector2(scoreboardRectangle.Center.X, livesTextY), Color.White);
            // Lives 1 to 5 fill the top row and lives 6 to 10 the bottom row, spaced evenly across
            // the scoreboard width.
            for (int liveIndex = 1; liveIndex <= 10; liveIndex++)
            {
                bool secondRow = ( liveIndex > 5 );
                int liveX = firstLifeXInTopLives + (liveIndex - 1 - (secondRow?5:0)) * (liveIconWidth + livesXSeparation);
                int liveY = (secondRow?firstLifeYInBottomLives:firstLifeYInTopLives);
                Texture2D liveIconTexture = ( Gameplay.Lives >= liveIndex ? Textures.ScoreboardLiveEnabled : Textures.ScoreboardLiveDisabled );
                mySpriteBatch.Draw(liveIconTexture, new Vector2(liveX, liveY), Color.White);
            }
        }

        public static void DrawLevelText(SpriteBatch mySpriteBatch)
        {
            // Draw the level text.
            Color color = Color.White * MathHelper.SmoothStep(0.0f, 1.0f, LevelTextFadeStep);
            string levelText = Texts.Scoreboard_Level + Gameplay.CurrentLevel.ToString();
            Vector2 levelTextMeasure = Textures.LevelTextSpriteFont.MeasureString(levelText);
            Vector2 levelTextPosition = new Vector2(Constants.GameplayAreaX + (int)(Gameplay.GameplayRenderTarget.Width - levelTextMeasure.X) / 2, (int)(Constants.ScreenHeight - levelTextMeasure.Y) / 2);
            Gameplay.DrawStringWithShadow(mySpriteBatch, Textures.LevelTextSpriteFont, levelText, levelTextPosition, color);
        }

        public static void Draw(SpriteBatch mySpriteBatch, bool takinScreenshot)
        {
            if ( Gameplay.GameplayState == EGameplayState.NoGame )
            {
                return;
            }

            // During the background fade only the full-screen images and the scoreboard are drawn,
            // because the level is not loaded yet.
            if ( Gameplay.GameplayState == EGameplayState.BackgroundFadeOut )
            {
                // Draw the gameplay background.
                mySpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
                mySpriteBatch.Draw( Textures.GameplayBackground, new Vector2(0,0), Color.White);
                Gameplay.DrawScoreboard(mySpriteBatch);

                // Draw the previous background over it, fading out.
                mySpriteBatch.Draw( Textures.NoGameplayBackground, new Vector2(0,0), Color.White * Gameplay.BackgroundFadeAlpha);

                mySpriteBatch.End();
                return;
            }

            // Draw shadows.
            Globals.GameInstance.GraphicsDevice.SetRenderTarget(Gameplay.GameplayShadowsRenderTarget);
            // The shadow target is rendered first and cleared to transparent so the last frame's
            // silhouettes do not remain. The gameplay pass then draws from it.
            Globals.GameInstance.GraphicsDevice.Clear(Color.Transparent);
            mySpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            Gameplay.DrawGameplayAreaShadows(mySpriteBatch);
            mySpriteBatch.End();

            // Not cleared, because the DrawBackground tiles cover the whole target.
            Globals.GameInstance.GraphicsDevice.SetRenderTarget(Gameplay.GameplayRenderTarget);
            mySpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            Gameplay.DrawGameplayArea(mySpriteBatch);
            mySpriteBatch.End();

            // Draw all layers in the right order.
            Globals.GameInstance.GraphicsDevice.SetRenderTarget(null); // Start drawing the complete scene.
            mySpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            mySpriteBatch.Draw( Textures.GameplayBackground, new Vector2(0,0), Color.White);

            if ( Gameplay.GameplayState == EGameplayState.LevelTextFadeIn || Gameplay.GameplayState == EGameplayState.LevelTextFadeOut )
            {
                Gameplay.DrawLevelText(mySpriteBatch);
            }
            // GameplayAreaY slides the box. The level text is drawn before it, so the box passes
            // over the text.
            mySpriteBatch.Draw(Gameplay.GameplayRenderTarget, new Vector2(Constants.GameplayAreaX, Gameplay.GameplayAreaY), Color.White);
            Gameplay.DrawScoreboard(mySpriteBatch);
            Gameplay.DrawRemovedBricks(mySpriteBatch);
            mySpriteBatch.End();
        }

        /// <summary>
        /// Forces the sign and keeps the magnitude; zero stays zero.
        /// </summary>
        public static void SetPositive(ref float number)
        {
            if ( number < 0 )
            {
                number = number * -1.0f;
            }
        }
        
        public static void SetNegative(ref float number)
        {
            if ( number > 0 )
            {
                number = number * -1.0f;
            }
        }

        /// <summary>
        /// Moves PaddleRadius one pixel per frame toward PaddleNewRadius, and any size change
        /// releases stuck balls. While growing, the paddle is nudged one pixel off a side limit,
        /// and overlapping balls are pushed two pixels sideways both before and after the radius
        /// step. This keeps the wider paddle inside the limits and off the balls.
        /// </summary>
        public static void UpdatePaddleGrowth()
        {

            if (Gameplay.PaddleNewRadius < Gameplay.PaddleRadius)
            {
                Gameplay.UnstickBalls();
                Gameplay.PaddleRadius--;
            }

            if (Gameplay.PaddleNewRadius > Gameplay.PaddleRadius)
            {
                Gameplay.UnstickBalls();

                // We check if the new paddle increment is occupied by a ball.
                Rectangle paddleRectangle = Gameplay.CreatePaddleRectangle(Gameplay.PaddlePosition);
                Rectangle paddleExtraRectangle = Gameplay.CreatePaddleExtraRectangle(paddleRectangle);
                foreach (CBall ballIndex in Gameplay.Balls)
                {
                    if (paddleExtraRectangle.Intersects(ballIndex.CreateCollisionRectangle()))
                    {
                        // A ball in the extra strip at a limit would be pinned between paddle and
                        // border. Shifting the paddle one pixel inward makes room for it.
                        if (paddleExtraRectangle.X <= Gameplay.PaddleLeftLimit)
                        {
                            Gameplay.PaddlePosition.X += 1;
                            break;
                        }
                        else if (paddleExtraRectangle.Right - 1 >= Gameplay.PaddleRightLimit)
                        {
                            Gameplay.PaddlePosition.X -= 1;
                            break;
                        }
                    }
                }
                paddleRectangle = Gameplay.CreatePaddleRectangle(Gameplay.PaddlePosition); // The Gameplay.PaddlePosition may have changed a pixel to the left or right.

                foreach (CBall ballIndex in Gameplay.Balls)
                {
                    if (paddleRectangle.Intersects(ballIndex.CreateCollisionRectangle()))
                    {
                        // Balls near the paddle's vertical limit must be push laterally outside the paddle rectangle, or the paddle will be stucked and never grow.
                        EBallCollisionResult CollisionResult = ballIndex.CheckBallCircularCollision(paddleRectangle);
                        if (CollisionResult == EBallCollisionResult.Left || CollisionResult == EBallCollisionResult.TopLeft || CollisionResult == EBallCollisionResult.BottomLeft)
                        {
                            ballIndex.Position.X += 2;
                        }
                        if (CollisionResult == EBallCollisionResult.Right || CollisionResult == EBallCollisionResult.TopRight || CollisionResult == EBallCollisionResult.BottomRight)
                        {
                            ballIndex.Position.X -= 2;
                        }
                    }
                }

                // One more pixel on each side, since the paddle width is 2 * radius + 1.
                Gameplay.PaddleRadius++;

                // We recalculate the paddle rectangles after the radius change.
                paddleRectangle = Gameplay.CreatePaddleRectangle(Gameplay.PaddlePosition);
                paddleExtraRectangle = Gameplay.CreatePaddleExtraRectangle(paddleRectangle);
                foreach (CBall ballIndex in Gameplay.Balls)
                {
                    if (paddleRectangle.Intersects(ballIndex.CreateCollisionRectangle()))
                    {
                        // Balls near the paddle's vertical limit must be push laterally outside the paddle rectangle, or the paddle will be stucked and never grow.
                        EBallCollisionResult CollisionResult = ballIndex.CheckBallCircularCollision(paddleRectangle);
                        if (CollisionResult == EBallCollisionResult.Left || CollisionResult == EBallCollisionResult.TopLeft || CollisionResult == EBallCollisionResult.BottomLeft)
                        {
                            ballIndex.Position.X += 2;
                        }
                        if (CollisionResult == EBallCollisionResult.Right || CollisionResult == EBallCollisionResult.TopRight || CollisionResult == EBallCollisionResult.BottomRight)
                        {
                            ballIndex.Position.X -= 2;
                        }
                    }
                }

                // If the paddle reaches a limit, we move the paddle to the left or right by 1 pixel.
                Rectangle paddleBoundaryRectangle = Gameplay.CreatePaddleBoundaryRectangle(paddleRectangle);
                foreach (CBall ballIndex in Gameplay.Balls)
                {
                    Rectangle rectangleToCheckIntersection = paddleBoundaryRectangle;
                    // A free ball inside the extra strip is checked with the strip, so the paddle
                    // stays far enough from the border for the ball to pass. Otherwise the reach
                    // of the stuck balls decides.
                    if ( (! ballIndex.IsStuckToPaddle) && paddleExtraRectangle.Intersects(ballIndex.CreateCollisionRectangle()) )
                    {
                        rectangleToCheckIntersection = paddleExtraRectangle;
                    }

                    if (rectangleToCheckIntersection.X <= Gameplay.PaddleLeftLimit)
                    {
                        Gameplay.PaddlePosition.X += 1;
                        break;
                    }
                    else if (rectangleToCheckIntersection.Right - 1 >= Gameplay.PaddleRightLimit)
                    {
                        Gameplay.PaddlePosition.X -= 1;
                        break;
                    }
                }
                paddleRectangle = Gameplay.CreatePaddleRectangle(Gameplay.PaddlePosition); // The Gameplay.PaddlePosition may have changed a pixel to the left or right.

                foreach (CBall ballIndex in Gameplay.Balls)
                {
                    if (paddleRectangle.Intersects(ballIndex.CreateCollisionRectangle()))
                    {
                        // Balls near the paddle's vertical limit must be push laterally outside the paddle rectangle, or the paddle will be stucked and never grow.
                        EBallCollisionResult CollisionResult = ballIndex.CheckBallCircularCollision(paddleRectangle);
                        if (CollisionResult == EBallCollisionResult.Left || CollisionResult == EBallCollisionResult.TopLeft || CollisionResult == EBallCollisionResult.BottomLeft)
                        {
                            ballIndex.Position.X += 2;
                        }
                        if (CollisionResult == EBallCollisionResult.Right || CollisionResult == EBallCollisionResult.TopRight || CollisionResult == EBallCollisionResult.BottomRight)
                        {
                            ballIndex.Position.X -= 2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A press edge on Action releases stuck balls. The buttons move the paddle at full
        /// MaxPaddleSpeed, and the thumbsticks move it in proportion, rounded to whole pixels per
        /// frame.
        /// </summary>
        public static void UpdatePaddleMovement()
        {
            if (Input.PressedState.Action && !Input.PreviousPressedState.Action)
            {
                Gameplay.UnstickBalls();
            }

            float initialPaddleMoveXSpeed = 0;
            if (Input.PressedState.PaddleLeftButton)
            {
                initialPaddleMoveXSpeed = -Constants.MaxPaddleSpeed;
            }
            else if (Input.PressedState.PaddleRightButton)
            {
                initialPaddleMoveXSpeed = Constants.MaxPaddleSpeed;
            }
            else
            {
                initialPaddleMoveXSpeed = Convert.ToInt32(Constants.MaxPaddleSpeed * Input.PressedState.ThumbSticksCombinedX); // If the speed is 12.0f and ThumbSticksCombinedX is 0.0625f, then Convert.ToInt32() will be 0.

            }

            int iterations = 0;
            if ( initialPaddleMoveXSpeed != 0 )
            {
                // The move is split into |speed| + 1 steps so each step is under one pixel. For
                // example, speed 12 gives 13 steps of about 0.92. With speed 0 the division gives
                // NaN, but the loop then runs zero times.
                iterations = ((int)Math.Abs(initialPaddleMoveXSpeed)) + 1;
            }
            float PaddleMoveXSpeed = initialPaddleMoveXSpeed / iterations;
            
            Rectangle paddleRectangle;
            for (int iteration = 1; iteration <= iterations; iteration++)
            {
                if (PaddleMoveXSpeed == 0.0f)
                {
                    break;
                }
                
                Vector2 paddleOldPosition = Gameplay.PaddlePosition;
                Gameplay.PaddlePosition.X += PaddleMoveXSpeed;
                
                paddleRectangle = Gameplay.CreatePaddleRectangle(Gameplay.PaddlePosition);
                Rectangle paddleExtraRectangle = Gameplay.CreatePaddleExtraRectangle(paddleRectangle);
                Rectangle paddleBoundaryRectangle = Gameplay.CreatePaddleBoundaryRectangle(paddleRectangle);
                // The paddle's own limits include its stuck balls. Reaching a limit undoes the
                // whole step and stops the paddle for this frame.
                if ( ( PaddleMoveXSpeed < 0 && paddleBoundaryRectangle.X <= Gameplay.PaddleLeftLimit ) ||
                    ( PaddleMoveXSpeed > 0 && paddleBoundaryRectangle.Right - 1 >= Gameplay.PaddleRightLimit ) )
                {
                    Gameplay.PaddlePosition = paddleOldPosition;
                    break;
                }
                
                bool paddleMovementBlocked = false;
                foreach (CBall ballIndex in Gameplay.Balls)
                {
                    Rectangle ballCollisionRectangle = ballIndex.CreateCollisionRectangle();
                    if ( (! ballIndex.IsStuckToPaddle) && paddleExtraRectangle.Intersects(ballCollisionRectangle) )
                    {
                        if ( ( PaddleMoveXSpeed < 0 && paddleExtraRectangle.X <= Gameplay.PaddleLeftLimit ) ||
                            ( PaddleMoveXSpeed > 0 && paddleExtraRectangle.Right - 1 >= Gameplay.PaddleRightLimit ) )
                        {
                            Gameplay.PaddlePosition = paddleOldPosition;
                            paddleMovementBlocked = true;
                            break;
                        }
                    }

                    if ( paddleRectangle.Intersects(ballCollisionRectangle) )
                    {// The ball hit the paddle while it was moving to the left or right. In this case the ball is pushed in the paddle's horizontal direction.
                        EBallCollisionResult CollisionResult = ballIndex.CheckBallCircularCollision(paddleRectangle);
                        if ( CollisionResult != EBallCollisionResult.None )
                        {
                            // A ball hit by the moving paddle moves with it plus one more pixel,
                            // so it leaves the paddle rectangle instead of colliding again on the
                            // next step.
                            ballIndex.Position.X += PaddleMoveXSpeed;
                            if (PaddleMoveXSpeed > 0)
                            {
                                ballIndex.Position.X += 1;
                            }
                            if (PaddleMoveXSpeed < 0)
                            {
                                ballIndex.Position.X -= 1;
                            }
                        }
                    }
                }
                if ( paddleMovementBlocked )
                {
                    break;
                }
            }

            // Check if we catch any bonus.
            paddleRectangle = Gameplay.CreatePaddleRectangle(Gameplay.PaddlePosition);
            // Caught capsules are collected first because FallingBonuses cannot change while it is
            // being enumerated.
            List<CBonus> caughtFallingBonuses = new List<CBonus>();
            foreach (CBonus fallingBonusIndex in Gameplay.FallingBonuses)
            {
                if ( paddleRectangle.Intersects(fallingBonusIndex.CreateRectangle()) )
                { // Bonus catched.
                    Gameplay.ApplyBonusCode(fallingBonusIndex);
                    caughtFallingBonuses.Add(fallingBonusIndex);
                }
            }
            foreach ( CBonus caughtBonus in caughtFallingBonuses )
            {
                Gameplay.FallingBonuses.Remove(caughtBonus);
            }
        }
        
        /// <summary>
        /// The 17 extra pixels go on the side of the nearer side border: on the left when the
        /// paddle centre is in the left half of the target, on the right otherwise.
        /// </summary>
        public static Rectangle CreatePaddleExtraRectangle(Rectangle paddleRectangle)
        {// A wider rectangle for the paddle, extended towards the center of the gameplay area, for collisions in the paddle growing and movement.
            int xIncrement = 17;
    
            paddleRectangle.Width += xIncrement;
            if ( paddleRectangle.Center.X < Gameplay.GameplayRenderTarget.Width / 2 )
            {
                paddleRectangle.X -= xIncrement;
            }
            return paddleRectangle;
        }
        
        /// <summary>
        /// Bounding box of the paddle plus every stuck ball, each ball reaching 8 pixels past its
        /// centre. For example, a ball stuck 30 pixels right of the centre moves the right edge to
        /// centre + 38 when that lies past the paddle's own edge.
        /// </summary>
        public static Rectangle CreatePaddleBoundaryRectangle(Rectangle paddleRectangle)
        {// This function is used when the paddle is being resized or moved, to check if the paddle cannot move to the left or to the right because it would overlay one or more sticked balls.
            
            int paddleBoundaryRectangleLeft = paddleRectangle.Left;
            int paddleBoundaryRectangleRight = paddleRectangle.Right - 1;
            foreach ( CBall ballIndex in Gameplay.Balls )
            {
                if ( ballIndex.IsStuckToPaddle )
                {
                    if ( ballIndex.StuckToPaddleDistance > 0 )
                    {
                        int rightSideBallX = (int)(paddleRectangle.Center.X + ballIndex.StuckToPaddleDistance) + 8;
                        if ( rightSideBallX > paddleBoundaryRectangleRight )
                        {
                            paddleBoundaryRectangleRight = rightSideBallX;
                        }
                    }
                    if ( ballIndex.StuckToPaddleDistance < 0 )
                    {
                        int leftSideBallX = (int)(paddleRectangle.Center.X + ballIndex.StuckToPaddleDistance) - 8;
                        if ( leftSideBallX < paddleBoundaryRectangleLeft )
                        {
                            paddleBoundaryRectangleLeft = leftSideBallX;
                        }
                    }
                }
            }

            return new Rectangle(paddleBoundaryRectangleLeft, paddleRectangle.Y, paddleBoundaryRectangleRight + 1 - paddleBoundaryRectangleLeft, paddleRectangle.Height);
        }

        /// <summary>
        /// Gives the bounce off the paddle top. The distance is clamped to the radius. The angle
        /// from horizontal is 18 degrees at the edge and grows by up to 72 degrees toward the
        /// centre, so halfway out gives 54 degrees, and the angle is capped near the centre. The
        /// vector length is BallsCurrentSpeed.
        /// </summary>
        public static Vector2 GetBottomCollisionWithPaddleSpeedVector(float ballToPaddleXDistance)
        {
            bool ballToPaddleDistanceIsPositive = ( ballToPaddleXDistance >= 0 );

            ballToPaddleXDistance = Math.Abs(ballToPaddleXDistance);

            if ( ballToPaddleXDistance > Gameplay.PaddleRadius )
            {
                ballToPaddleXDistance = Gameplay.PaddleRadius;
            }

            double resultAngle; // The angle of the new speed vector.

            double angleRadiansRange = 1.2566370614359172; // 72 degrees between the paddle's edge and its center.
            ballToPaddleXDistance = Gameplay.PaddleRadius - ballToPaddleXDistance;
            resultAngle = ballToPaddleXDistance * angleRadiansRange / Gameplay.PaddleRadius;
            resultAngle += 0.3141592653589793; // 18 degrees at the paddle's edge.
            if ( resultAngle > 1.3659098493868667 ) // Upper limit, so the ball never goes straight up.
            {
                resultAngle = 1.3659098493868667;
            }

            Vector2 resultVector = new Vector2((float)(Math.Cos(resultAngle) * Gameplay.BallsCurrentSpeed), (float)(-Math.Sin(resultAngle) * Gameplay.BallsCurrentSpeed));

            // The X sign follows the side of the paddle, and a distance of 0 counts as the right
            // side. Y always points up.
            if ( ballToPaddleDistanceIsPositive )
            {
                Gameplay.SetPositive(ref resultVector.X); // The X-position of the paddle's center is minor than the X-position of the ball's center, so the vector is positive.
            }
            else
            {
                Gameplay.SetNegative(ref resultVector.X); // The X-position of the paddle's center is greater than the X-position of the ball's center, so the vector is negative.
            }
            Gameplay.SetNegative(ref resultVector.Y);
            return resultVector;
        }

        public static bool UnstickBalls()
        {
            bool unstickedAnyBall = false;
            foreach (CBall ballIndex in Gameplay.Balls)
            {
                if ( ballIndex.IsStuckToPaddle )
                {
                    ballIndex.IsStuckToPaddle = false;
                    unstickedAnyBall = true;
                }
            }
            return unstickedAnyBall;
        }
        
        static public bool IsAnyBallStuck()
        {
            foreach (CBall ballIndex in Gameplay.Balls)
            {
                if ( ballIndex.IsStuckToPaddle )
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Only the balls present on entry spawn copies. New balls are appended and are not visited
        /// in this call. The cap is checked before each spawn, so the count can pass
        /// MaxAproxNumberOfBalls by one spawn's batch.
        /// </summary>
        static public void DoMultiball()
        {
            Gameplay.FramesWithouBreakingBricks = 0;
            int totalBalls = Gameplay.Balls.Count;
            for ( int ballIndex = 0; ballIndex < totalBalls; ballIndex++ )
            {
                if ( Gameplay.Balls.Count < Constants.MaxAproxNumberOfBalls )
                {// Just allow a maximum of 100 balls.
                    Gameplay.Balls.AddRange(Gameplay.Balls[ballIndex].GetMultiball());
                }
            }
        }

        /// <summary>
        /// The speed is always the level speed plus or minus at most one BallSpeedChange; changes
        /// never stack. Each ball is scaled by new/current speed, so its direction holds: going
        /// from 8 to 10 turns (4.8, -6.4) into (6, -8). BallsCurrentSpeed must be non-zero.
        /// </summary>
        public static void ApplySpeedChangeToBalls(EBallsSpeedState newSpeedState)
        {
            float newSpeed = Gameplay.GetBallsLevelSpeed();
            if ( newSpeedState == EBallsSpeedState.Slow )
            {
                newSpeed -= Constants.BallSpeedChange;
            }
            if ( newSpeedState == EBallsSpeedState.Fast )
            {
                newSpeed += Constants.BallSpeedChange;
            }
            foreach ( CBall ballIndex in Gameplay.Balls )
            {
                ballIndex.SpeedVector.X = ballIndex.SpeedVector.X * newSpeed / Gameplay.BallsCurrentSpeed;
                ballIndex.SpeedVector.Y = ballIndex.SpeedVector.Y * newSpeed / Gameplay.BallsCurrentSpeed;
            }
            Gameplay.BallsCurrentSpeed = newSpeed;
            Gameplay.BallsCurrentSpeedState = newSpeedState;
        }
        
        /// <summary>
        /// The first switch picks the sound and the second applies the effect. Codes without a case
        /// of their own in the second switch, such as StickyPaddle, Laser, Wall, Darkness and
        /// RedBall, become timed entries in ActiveBonuses.
        /// </summary>
        public static void ApplyBonusCode(CBonus bonus)
        {
            switch(bonus.Code)
            {
                case EBonusCode.Plus100Points:
                case EBonusCode.Plus200Points:
                case EBonusCode.Plus300Points:
                case EBonusCode.Plus400Points:
                case EBonusCode.Plus500Points:
                    Sounds.PlayGoodBonus();
                    break;

                case EBonusCode.Minus100Points:
                case EBonusCode.Minus200Points:
                case EBonusCode.Minus300Points:
                case EBonusCode.Minus400Points:
                case EBonusCode.Minus500Points:
                    Sounds.PlayBadBonus();
                    break;
                    
                case EBonusCode.Darkness:
                    Sounds.PlayBadBonus();
                    break;
                        
                case EBonusCode.ExpandPaddle:
                    Sounds.PlayGoodBonus();
                    break;

                case EBonusCode.ReducePaddle:
                    Sounds.PlayBadBonus();
                    break;

                case EBonusCode.StickyPaddle:
                    Sounds.PlayGoodBonus();
                    break;

                case EBonusCode.Faster:
                    Sounds.PlayBadBonus();
                    break;
                    
                case EBonusCode.Slower:
                    Sounds.PlayGoodBonus();
                    break;
                    
                case EBonusCode.Laser:
                    Sounds.PlayGoodBonus();
                    break;
                    
                case EBonusCode.Life:
                    Sounds.PlayGoodBonus();
                    break;
                    
                case EBonusCode.Multiball:
                    Sounds.PlayGoodBonus();
                    break;
                    
                case EBonusCode.RedBall:
                    Sounds.PlayGoodBonus();
                    break;

                case EBonusCode.Wall:
                    Sounds.PlayGoodBonus();
                    break;

                default:
                    Sounds.PlayGoodBonus();
                    break;
            }

            switch(bonus.Code)
            {
                case EBonusCode.Multiball:
                    Gameplay.UnstickBalls(); // If there is a ball hold in the paddle, the new balls would be created overlaid on it, so we release it first.
                    Gameplay.DoMultiball();
                    break;
                    
                case EBonusCode.ExpandPaddle:
                    // Only the target radius changes here. UpdatePaddleGrowth moves the real
                    // radius one pixel per frame.
                    Gameplay.PaddleNewRadius += Constants.PaddleRadiusChange;
                    if ( Gameplay.PaddleNewRadius > Constants.PaddleMaxRadius )
                    {
                        Gameplay.PaddleNewRadius = Constants.PaddleMaxRadius;
                    }
                    break;

                case EBonusCode.ReducePaddle:
                    Gameplay.PaddleNewRadius -= Constants.PaddleRadiusChange;
                    if ( Gameplay.PaddleNewRadius < Constants.PaddleMinRadius )
                    {
                        Gameplay.PaddleNewRadius = Constants.PaddleMinRadius;
                    }
                    break;

                case EBonusCode.Faster:
                    if ( Gameplay.BallsCurrentSpeedState == EBallsSpeedState.Normal )
                        Gameplay.ApplySpeedChangeToBalls(EBallsSpeedState.Fast); // Velocidad normal -> Velocidad alta
                    else if ( Gameplay.BallsCurrentSpeedState == EBallsSpeedState.Slow )
                        Gameplay.ApplySpeedChangeToBalls(EBallsSpeedState.Normal); // Velocidad baja -> Velocidad normal
                    // Already in fast mode.
                    break;
                    
                case EBonusCode.Slower:
                    if ( Gameplay.BallsCurrentSpeedState == EBallsSpeedState.Normal )
                        Gameplay.ApplySpeedChangeToBalls(EBallsSpeedState.Slow); // Velocidad normal -> Velocidad baja
                    else if ( Gameplay.BallsCurrentSpeedState == EBallsSpeedState.Fast )
                        Gameplay.ApplySpeedChangeToBalls(EBallsSpeedState.Normal); // Velocidad alta -> Velocidad normal
                    // Already in slow mode.
                    break;
                    
                case EBonusCode.Life:
                    Gameplay.Lives += 1;
                    break;
                    
                case EBonusCode.Plus100Points:
                    Gameplay.Score += 100;
                    break;
                    
                case EBonusCode.Plus200Points:
                    Gameplay.Score += 200;
                    break;
                    
                case EBonusCode.Plus300Points:
                    Gameplay.Score += 300;
                    break;
                    
                case EBonusCode.Plus400Points:
                    Gameplay.Score += 400;
                    break;
                    
                case EBonusCode.Plus500Points:
                    Gameplay.Score += 500;
                    break;
                    
                case EBonusCode.Minus100Points:
                    Gameplay.Score -= 100;
                    break;
                    
                case EBonusCode.Minus200Points:
                    Gameplay.Score -= 200;
                    break;
                    
                case EBonusCode.Minus300Points:
                    Gameplay.Score -= 300;
                    break;
                    
                case EBonusCode.Minus400Points:
                    Gameplay.Score -= 400;
                    break;
                    
                case EBonusCode.Minus500Points:
                    Gameplay.Score -= 500;
                    break;
                    
                default:
                    // Is the bonus in the list of active ones?
                    foreach ( CBonus activeBonus in Gameplay.ActiveBonuses )
                    {
                        if ( activeBonus.Code == bonus.Code )
                        {// It already exists a bonus matching the bonus taken in this frame, so we just reset his timer.
                            activeBonus.ResetTimer();
                            return;
                        }
                    }
                    
                    // This is a new bonus, so we add it to the collection.
                    Gameplay.ActiveBonuses.Add(bonus);
                    break;
            }
        }

        /// <summary>
        /// A capsule drops with a 1 in 2 chance, or 1 in 4 with RedBall or a laser break. New
        /// capsules go to the front of FallingBonuses and fall at 1 pixel per frame.
        /// </summary>
        static public void CreateBonus(CBrick brick, bool fromLaserShot)
        { // It decides randomly if we create a bonus and, if we do, which one. Every bonus has the same probability.
            
            int randomFactor = 2;
            if ( Gameplay.Bonus_RedBall || fromLaserShot )
            {// If the red ball bonus is active, or the brick was broken by a laser shot, bricks are destroyed much more frequently, so the bonus rate is halved.
                randomFactor = 4;
            }
            
            if ( Globals.RandomGenerator.Next(randomFactor) == 0 )
            {
                Gameplay.FallingBonuses.Insert(0, new CBonus((EBonusCode)Globals.RandomGenerator.Next(Gameplay.TotalNumberOfBonuses), brick, new Vector2(0,1)));
            }
        }

        /// <summary>
        /// Moves each free ball step by step and handles brick and paddle hits at every step. It
        /// stops at the first step that collides. Stuck balls only follow the paddle.
        /// </summary>
        public static void UpdateBalls()
        {
            bool hitSolidBrick = false;
            List<EBallCollisionResult> collisionResult = new List<EBallCollisionResult>();
            CBall ballToRemove = null; // The ball which has fallen down.
            List<CBrick> bricksToRemove = new List<CBrick>(); // The bricks which are going to be removed from the collection in this frame.
            
            Rectangle paddleRectangle = Gameplay.CreatePaddleRectangle(Gameplay.PaddlePosition);
            
            foreach (CBall ballIndex in Gameplay.Balls)
            {
                // A ball is lost once its Y is more than a sprite size below the bottom of the
                // target. Only the last lost ball found is removed per call; any other stays until
                // a later frame.
                if ( ( ballIndex.Position.Y - Constants.BallTextureSize ) > Gameplay.GameplayRenderTarget.Height )
                {
                    ballToRemove = ballIndex;
                    continue;
                }
                
                if ( ballIndex.IsStuckToPaddle )
                { // Ball stucked to paddle.
                    ballIndex.Position.X = Gameplay.PaddlePosition.X + ballIndex.StuckToPaddleDistance;
                    continue;
                }
                
                // How many steps for this ball movement search for collisions each and every frame the ball moves.
                float steps = (int)Math.Max(Math.Abs(ballIndex.SpeedVector.X), Math.Abs(ballIndex.SpeedVector.Y)) + 1; 
                Vector2 step = ballIndex.SpeedVector / steps;
                
                // For every frame the ball moves during the game, we will check for every step if there are any collisions.
                for(int i = 1; i <= steps; i++)
                {
                    Vector2 ballPositionBefore = ballIndex.Position;
                    // Saved before any bounce, so bricks broken in this step fly off with the
                    // ball's incoming velocity.
                    Vector2 ballSpeed = ballIndex.SpeedVector;
                    ballIndex.Position += step;
                    
                    Rectangle ballCollisionRectangle = ballIndex.CreateCollisionRectangle();

                    collisionResult.Clear();
                    bricksToRemove.Clear();
                    hitSolidBrick = false;
                    foreach ( CBrick brickIndex in Gameplay.Bricks )
                    {// Bricks collision.
                        if ( brickIndex.Rectangle.Intersects(ballCollisionRectangle) )
                        {
                            double ballCollisionAngle;
                            EBallCollisionResult result = ballIndex.CheckBallCircularCollision(brickIndex.Rectangle, out ballCollisionAngle); // This method considers the rounded (circular) borders of the bricks (in the four corners).
                            // With RedBall, touching a white brick makes it breakable, and it is
                            // broken in this same step.
                            if ( Gameplay.Bonus_RedBall && result != EBallCollisionResult.None && brickIndex.Code == EBrickCode.White )
                            {// If the Red Ball bonus is active and the ball is touching a white brick, the white brick becomes breakable.
                                brickIndex.Breakable = true;
                            }
                            // A corner hit sends the ball straight back along the collision angle
                            // at the full current speed. A RedBall passing through a breakable
                            // brick is the exception.
                            if ( ( result == EBallCollisionResult.TopLeft || result == EBallCollisionResult.BottomLeft || result == EBallCollisionResult.TopRight || result == EBallCollisionResult.BottomRight ) && ( ( ! Gameplay.Bonus_RedBall ) || ( ! brickIndex.Breakable ) ) )
                            {// The ball is touching one of the corners of the brick. In this case the ball will invert his direction completely, going to the corner it came from.
                                ballIndex.SpeedVector.X = (float)(Math.Cos(ballCollisionAngle + Math.PI) * Gameplay.BallsCurrentSpeed);
                                ballIndex.SpeedVector.Y = (float)(-Math.Sin(ballCollisionAngle + Math.PI) * Gameplay.BallsCurrentSpeed);
                            }
                            if ( result != EBallCollisionResult.None )
                            {
                                // A RedBall passes through breakable bricks: they break, but no
                                // bounce is recorded.
                                if ( ( ! Gameplay.Bonus_RedBall ) || ( ! brickIndex.Breakable ) ) // If the red ball bonus is active the ball won't bounce agains breakable bricks.
                                {
                                    collisionResult.Add(result);
                                }
                                if ( brickIndex.Breakable ) // If the brick is breakable...
                                {// We cannot remove the brick from the collection during the iteration, so we store it for later.
                                    bricksToRemove.Add(brickIndex);
                                }else{
                                    hitSolidBrick = true;
                                }
                                if ( brickIndex.Code == EBrickCode.White && ( ! Gameplay.Bonus_RedBall ) )
                                {// Without the red ball bonus, a white brick first turns into a black brick.
                                    brickIndex.ConvertToBlack();
                                }
                                ballIndex.ConsecutiveBrickCollisions += 1;
                            }else{
                                ballIndex.ConsecutiveBrickCollisions = 0;
                            }
                        }
                    }
                    // Bricks are removed only after the enumeration of Bricks ends. Each broken
                    // brick scores, may drop a capsule and resets the no-break counter.
                    for ( int bricksToRemoveIndex = 0; bricksToRemoveIndex < bricksToRemove.Count; bricksToRemoveIndex++ )
                    {
                        Gameplay.RemovedBricks.Insert(0, new CRemovedBrick(bricksToRemove[bricksToRemoveIndex], ballSpeed));
                        Gameplay.Score += Constants.PointsPerBlock;
                        Gameplay.CreateBonus(bricksToRemove[bricksToRemoveIndex], false);
                        Gameplay.Bricks.Remove(bricksToRemove[bricksToRemoveIndex]);
                        
                        Gameplay.FramesWithouBreakingBricks = 0;
                    }
                    if ( bricksToRemove.Count > 0 ) // If any brick was hit by the ball.
                    {
                        Sounds.PlayBallHitsBreakableBrick();
                    }
                    else if ( hitSolidBrick ) // If no brick was broken, but an unbreakable one was hit.
                    {
                        Sounds.PlayBallHitsUnbreakableBrick();
                    }

                    if ( paddleRectangle.Intersects(ballCollisionRectangle) )
                    { // Ball-paddle collision detection.
                        EBallCollisionResult result = ballIndex.CheckBallCircularCollision(paddleRectangle); // This method considers the rounded (circular) borders of the paddle (in the four corners).
                        // Only hits on the paddle top take their direction from the distance to
                        // the paddle centre. Side hits bounce through collisionResult like any
                        // other object.
                        if ( result == EBallCollisionResult.Bottom || result == EBallCollisionResult.BottomLeft || result == EBallCollisionResult.BottomRight ) // The ball is touching the top of the paddle, so its new direction depends on the distance to the paddle's center.
                        {
                            if ( Gameplay.Bonus_StickyPaddle )
                            {
                                ballIndex.IsStuckToPaddle = true;
                                Sounds.PlaySticky();
                            }
                            // If the ball just stuck, StuckToPaddleDistance is recomputed below,
                            // once the position has been restored.
                            float ballToPaddleXDistance = ballIndex.Position.X - Gameplay.PaddlePosition.X;
                            ballIndex.SpeedVector = Gameplay.GetBottomCollisionWithPaddleSpeedVector(ballToPaddleXDistance);
                        }
                        
                        if ( result != EBallCollisionResult.None )
                        {
                            collisionResult.Add(result);
                            if ( ( ! Gameplay.Bonus_StickyPaddle ) || ( result != EBallCollisionResult.Bottom && result != EBallCollisionResult.BottomLeft && result != EBallCollisionResult.BottomRight ) ) // If the paddle has sticky bonus a different sound is played.
                            {
                                Sounds.PlayBallHitsPaddle();
                            }
                        }
                    }
                    
                    // The position goes back to where it was before the step. Each axis then flips
                    // at most once, even when several objects report the same side, and the
                    // 1-pixel nudge moves the ball away from what it hit.
                    if ( collisionResult.Count > 0 ) // If an object is in the way, the ball returns to is position before the move and modyfies his direction.
                    {
                        ballIndex.Position = ballPositionBefore; // Return the ball to his previous position, because at this point it is touching some object (Brick, border, paddle, ...).
                        
                        // If the ball hit in multiple angles (i.e. in an exact corner), then the ball needs to change his speed in the horizontal and vertical axes simultaneously.
                        
                        foreach ( EBallCollisionResult collisionResultIndex in collisionResult )
                        {
                            if ( collisionResultIndex == EBallCollisionResult.Left || collisionResultIndex == EBallCollisionResult.TopLeft || collisionResultIndex == EBallCollisionResult.BottomLeft )
                            {// The ball hitted the object by his left part.
                                SetPositive(ref ballIndex.SpeedVector.X);
                                ballIndex.Position.X += 1; // Moves the ball out of the object so it doesn't collide again in the next step.
                                break;
                            }
                        }
                        
                        foreach ( EBallCollisionResult collisionResultIndex in collisionResult )
                        {
                            if ( collisionResultIndex == EBallCollisionResult.Right || collisionResultIndex == EBallCollisionResult.TopRight || collisionResultIndex == EBallCollisionResult.BottomRight )
                            {// The ball hitted the object by his right part.
                                SetNegative(ref ballIndex.SpeedVector.X);
                                ballIndex.Position.X -= 1; // Moves the ball out of the object so it doesn't collide again in the next step.
                                break;
                            }
                        }
                        
                        foreach ( EBallCollisionResult collisionResultIndex in collisionResult )
                        {
                            if ( collisionResultIndex == EBallCollisionResult.Top || collisionResultIndex == EBallCollisionResult.TopLeft || collisionResultIndex == EBallCollisionResult.TopRight )
                            {// The ball hitted the object by his top part.
                                SetPositive(ref ballIndex.SpeedVector.Y);
                                ballIndex.Position.Y += 1; // Moves the ball out of the object so it doesn't collide again in the next step.
                                break;
                            }
                        }
                        
                        foreach ( EBallCollisionResult collisionResultIndex in collisionResult )
                        {
                            if ( collisionResultIndex == EBallCollisionResult.Bottom || collisionResultIndex == EBallCollisionResult.BottomLeft || collisionResultIndex == EBallCollisionResult.BottomRight )
                            {// The ball hitted the object by his bottom part.
                                SetNegative(ref ballIndex.SpeedVector.Y);
                                ballIndex.Position.Y -= 1; // Moves the ball out of the object so it doesn't collide again in the next step.
                                break;
                            }
                        }

                        if ( ballIndex.IsStuckToPaddle )
                        {
                            // A stuck ball keeps this offset from the paddle centre, so it rides
                            // along when the paddle moves.
                            ballIndex.StuckToPaddleDistance = ballIndex.Position.X - Gameplay.PaddlePosition.X;
                            ballIndex.Position.Y = (int)ballIndex.Position.Y; // Perfect vertical positioning of the ball over the paddle.
                        }

                        break; // If any collision occurs during the small stepping, we don't continue checking the remaining steps.
                    }
                }
            }
            
            Gameplay.Balls.Remove(ballToRemove);
        }
        
        /// <summary>
        /// Alpha drops by 5 per frame, so a brick starting at 255 is gone after 51 frames. Only the
        /// first fully transparent brick found is removed per call.
        /// </summary>
        public static void UpdateRemovedBricks()
        {
            foreach (CRemovedBrick removedBrickIndex in Gameplay.RemovedBricks)
            {
                removedBrickIndex.Position += removedBrickIndex.SpeedVector;
                removedBrickIndex.AlphaByte -= 5;
                if ( removedBrickIndex.AlphaByte < 0 )
                {
                    removedBrickIndex.AlphaByte = 0;
                }
            }
            
            // We remove the bricks whose alpha byte is 0 (completely transparent) so they are not drawing anymore.
            for ( int removedBrickIndexRemover = 0; removedBrickIndexRemover < Gameplay.RemovedBricks.Count; removedBrickIndexRemover++ )
            {
                if ( Gameplay.RemovedBricks[removedBrickIndexRemover].AlphaByte == 0 )
                {
                    Gameplay.RemovedBricks.RemoveAt(removedBrickIndexRemover);
                    break;
                }
            }
        }
        
        /// <summary>
        /// Capsules fade in by 15 per frame, reaching 255 from 0 in 17 frames. Only one capsule
        /// past the bottom is removed per call.
        /// </summary>
        public static void UpdateFallingBonuses()
        {// The falling bonus capsules.
            foreach (CBonus fallingBonusIndex in Gameplay.FallingBonuses)
            {
                fallingBonusIndex.Position += fallingBonusIndex.SpeedVector;
                fallingBonusIndex.AlphaByte += 15;
                if ( fallingBonusIndex.AlphaByte > 255 )
                {
                    fallingBonusIndex.AlphaByte = 255;
                }
            }
            
            // We remove the bonuses that are below the gameplay area shown in the screen.
            for ( int fallingBonusIndexRemover = 0; fallingBonusIndexRemover < Gameplay.FallingBonuses.Count; fallingBonusIndexRemover++ )
            {
                if ( Gameplay.FallingBonuses[fallingBonusIndexRemover].Position.Y > Gameplay.GameplayRenderTarget.Height )
                {
                    Gameplay.FallingBonuses.RemoveAt(fallingBonusIndexRemover);
                    break;
                }
            }
        }
        
        public static bool IsBonusCodeActive(EBonusCode bonusCode)
        {// Checks if a boneu code is in the active bonuses list.
            foreach ( CBonus bonusIndex in Gameplay.ActiveBonuses )
            {
                if ( bonusIndex.Code == bonusCode )
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// The bonus flags are rebuilt from ActiveBonuses every frame. The wall is placed or
        /// removed only when its flag changes, so PutWall never adds the wall twice in a row.
        /// </summary>
        public static void UpdateActiveBonuses()
        {
            List<CBonus> endedBonusesToRemove = new List<CBonus>();
            
            // Check the bonuses, all of the, if theri timer has reached 0.
            foreach ( CBonus bonusIndex in Gameplay.ActiveBonuses )
            {
                bonusIndex.TimerFrames -= 1;
                // Integer division ends the bonus once fewer than StandardFramesPerSecond frames
                // remain. That is the same frame the scoreboard countdown shows 0.
                if ( (bonusIndex.TimerFrames / Constants.StandardFramesPerSecond) == 0 ) // 60 frames per second (the timer decreases by every frame).
                {
                    endedBonusesToRemove.Add(bonusIndex);
                }
            }
            // One end sound is played however many bonuses end in the same frame.
            if ( endedBonusesToRemove.Count > 0 )
            {
                Sounds.PlayEndBonus();
            }
            foreach ( CBonus bonusIndex in endedBonusesToRemove )
            {
                Gameplay.ActiveBonuses.Remove(bonusIndex);
            }
            
            bool previousBonusWall = Gameplay.Bonus_Wall;
            bool previousBonusStickyPaddle = Gameplay.Bonus_StickyPaddle;
            
            // Check if any bonus is active and must act in this game frame.
            Gameplay.Bonus_StickyPaddle = Gameplay.IsBonusCodeActive(EBonusCode.StickyPaddle);
            Gameplay.Bonus_Laser = Gameplay.IsBonusCodeActive(EBonusCode.Laser);
            Gameplay.Bonus_Wall = Gameplay.IsBonusCodeActive(EBonusCode.Wall);
            Gameplay.Bonus_Darkness = Gameplay.IsBonusCodeActive(EBonusCode.Darkness);
            Gameplay.Bonus_RedBall = Gameplay.IsBonusCodeActive(EBonusCode.RedBall);
            
            // Sticked ball.
            if ( ! Gameplay.Bonus_StickyPaddle )
            {
                if ( previousBonusStickyPaddle )
                { // If the "sticky paddle" bonus ended, we unstick balls.
                    Gameplay.UnstickBalls();
                }
            }
            if ( Gameplay.Bonus_Wall != previousBonusWall )
            {
                if ( Gameplay.Bonus_Wall )
                {
                    Gameplay.PutWall();
                }
                else
                {
                    Gameplay.RemoveWall();
                }
            }
            
            // Increment or decrement the darkness level (in small steps to simulate a fade in/out).
            if ( Gameplay.Bonus_Darkness )
            { // Increment.
                Gameplay.IncrementDarkness();
            }else{ // Decrement.
                Gameplay.DecrementDarkness();
            }
        }
        
        /// <summary>
        /// Rising by 3 per frame, the darkness goes from 0 to 255 in 85 frames.
        /// </summary>
        public static void IncrementDarkness()
        {
            Gameplay.Bonus_DarknessAlphaByteLevel += 3;
            if ( Gameplay.Bonus_DarknessAlphaByteLevel > 255 )
            {
                Gameplay.Bonus_DarknessAlphaByteLevel = 255;
            }
        }
        
        public static void DecrementDarkness()
        {
            Gameplay.Bonus_DarknessAlphaByteLevel -= 3;
            if ( Gameplay.Bonus_DarknessAlphaByteLevel < 0 )
            {
                Gameplay.Bonus_DarknessAlphaByteLevel = 0;
            }
        }
        
        /// <summary>
        /// Wall bricks join Bricks, so ball and laser collisions treat them like any other brick. A
        /// ball overlapping a wall brick is moved just below it.
        /// </summary>
        public static void PutWall()
        {
            Gameplay.Bricks.AddRange(Gameplay.WallBricks);

            foreach (CBall ballIndex in Gameplay.Balls)
            {
                foreach (CBrick wallBrickIndex in Gameplay.WallBricks)
                {
                    if ( ballIndex.CreateCollisionRectangle().Intersects(wallBrickIndex.Rectangle) && ballIndex.CheckBallCircularCollision(wallBrickIndex.Rectangle) != EBallCollisionResult.None ) // A ball overlapping the wall when it is put is moved below it.
                    {
                        ballIndex.Position.Y = wallBrickIndex.Rectangle.Bottom + Constants.BallCollisionRadius + 1; // +1 because the mathematical preciseness with floats can produce imperfect border positions.
                    }
                }
            }
        }
        
        /// <summary>
        /// Removing a wall brick that is not in Bricks does nothing, so this can run whether or not
        /// the wall is up.
        /// </summary>
        public static void RemoveWall()
        {
            foreach (CBrick wallBrickIndex in Gameplay.WallBricks)
            {
                Gameplay.Bricks.Remove(wallBrickIndex);
            }
        }
        
        /// <summary>
        /// Shots move up LaserShotSpeed per frame. A hit snaps the shot to the brick's bottom edge
        /// and removes it on the next call, so it is drawn touching the brick for one frame. One
        /// shot breaks every breakable brick it overlaps in that frame.
        /// </summary>
        public static void UpdateLaserShots()
        {
            List<CLaserShot> shotsToRemove = new List<CLaserShot>();
            
            foreach (CLaserShot laserShotIndex in Gameplay.LaserShots)
            {
                if ( laserShotIndex.RemoveOnNextUpdate )
                {
                    shotsToRemove.Add(laserShotIndex);
                }
                else
                {
                    laserShotIndex.Position.Y -= Constants.LaserShotSpeed;
                    List<CBrick> bricksToRemove = new List<CBrick>(); // The bricks which are going to be removed from the collection in this frame.
                    foreach (CBrick brickIndex in Gameplay.Bricks)
                    { // Bricks collision.
                        if ( laserShotIndex.CreateRectangle().Intersects(brickIndex.Rectangle) )
                        {
                            laserShotIndex.Position.Y = brickIndex.Rectangle.Bottom;

                            laserShotIndex.RemoveOnNextUpdate = true;
                            if ( brickIndex.Breakable ) // If the brick is breakable...
                            {// We cannot remove the brick from the collection during the iteration, so we store it for later.
                                bricksToRemove.Add(brickIndex);
                                Sounds.PlayBallHitsBreakableBrick();
                            }
                            if ( brickIndex.Code == EBrickCode.White )
                            {
                                brickIndex.ConvertToBlack();
                                Sounds.PlayBallHitsUnbreakableBrick();
                            }
                        }
                    }
                    for ( int bricksToRemoveIndex = 0; bricksToRemoveIndex < bricksToRemove.Count; bricksToRemoveIndex++ )
                    {
                        // Laser-broken bricks fly upward at 7 pixels per frame rather than
                        // following a ball's velocity.
                        Gameplay.RemovedBricks.Insert(0, new CRemovedBrick(bricksToRemove[bricksToRemoveIndex], new Vector2(0,-7)));
                        Gameplay.Score += Constants.PointsPerBlock;
                        Gameplay.CreateBonus(bricksToRemove[bricksToRemoveIndex], true);
                        Gameplay.Bricks.Remove(bricksToRemove[bricksToRemoveIndex]);
                        
                        Gameplay.FramesWithouBreakingBricks = 0;
                    }
                }
            }
            
            foreach ( CLaserShot laserShotIndex in shotsToRemove )
            {
                Gameplay.LaserShots.Remove(laserShotIndex);
            }
            
            // LaserShotsIntervalFramesCounter
            if ( Gameplay.LaserShotsIntervalFramesCounter > 0 )
            {
                // Counted down before the fire check, so consecutive shots are at least
                // LaserShotsIntervalFrames frames apart.
                Gameplay.LaserShotsIntervalFramesCounter -= 1;
            }
            
            if ( Gameplay.Bonus_Laser )
            {
                if ( Gameplay.LaserShotsIntervalFramesCounter == 0 )
                {// It is not too soon to fire again.
                    // The same Action press also releases stuck balls in UpdatePaddleMovement,
                    // which runs earlier in the frame.
                    if ( Input.PressedState.Action && ! Input.PreviousPressedState.Action )
                    { // Fire.
                        Rectangle paddleRectangle = Gameplay.CreatePaddleRectangle(Gameplay.PaddlePosition);
                        // Each shot starts centred under the left or right laser end piece, with
                        // its bottom on the paddle bottom.
                        Vector2 laserShotLeftPosition = new Vector2(paddleRectangle.X + ( Textures.PaddleLeft_Laser.Width - CLaserShot.Width ) / 2, paddleRectangle.Bottom - CLaserShot.Height);
                        Vector2 laserShotRightPosition = new Vector2(paddleRectangle.Right - ( Textures.PaddleRight_Laser.Width - CLaserShot.Width ) / 2 - CLaserShot.Width, paddleRectangle.Bottom - CLaserShot.Height);
                        Gameplay.LaserShots.Add(new CLaserShot(laserShotLeftPosition));
                        Gameplay.LaserShots.Add(new CLaserShot(laserShotRightPosition));
                        Gameplay.LaserShotsIntervalFramesCounter = Constants.LaserShotsIntervalFrames;

                        Sounds.Laser.Play();
                    }
                }
            }
        }
        
        /// <summary>
        /// The counter resets while any ball is stuck, so holding a ball never triggers multiball.
        /// Otherwise multiball fires after StandardFramesPerSecond * 16 frames without a broken
        /// brick.
        /// </summary>
        public static void UpdateMultiballIfNoBreakingBricks()
        {
            Gameplay.FramesWithouBreakingBricks++;

            // If there is any ball sticked, no ball is breaking bricks, but sticked, so we must reset the counter also.
            if ( Gameplay.IsAnyBallStuck() )
            {
                Gameplay.FramesWithouBreakingBricks = 0;
            }

            // 960 frames= 16 seconds at 60 frames-per-second.
            if ( Gameplay.FramesWithouBreakingBricks >= Constants.StandardFramesPerSecond * 16 )
            {
                Gameplay.DoMultiball();
                Gameplay.FramesWithouBreakingBricks = 0;
            }
        }
        
        /// <summary>
        /// Growth runs before movement, so the movement checks use the new radius. Capsules caught
        /// during movement reach ActiveBonuses, and UpdateActiveBonuses runs last, so the Bonus_
        /// flags include them before the next frame's ball collisions.
        /// </summary>
        public static void UpdatePlaying()
        {
            // Updates on the gameplay area while playing.

            // Falling bonus capsules.
            Gameplay.UpdateFallingBonuses();

            // Paddle automatic growth or reduction.
            Gameplay.UpdatePaddleGrowth();

            // Paddle movement.
            Gameplay.UpdatePaddleMovement();

            // Update multiball if players take too much time without breaking bricks.
            Gameplay.UpdateMultiballIfNoBreakingBricks();

            // Laser and laser shots.
            Gameplay.UpdateLaserShots();
            
            // Checks the ball collision against the paddle, bricks and borders.
            // Also updates the speed vector of the balls according to every collision.
            Gameplay.UpdateBalls();

            // Moves and fades the removed bricks, and removes the transparent ones.
            Gameplay.UpdateRemovedBricks();
            
            // Various timers of active bonuses.
            Gameplay.UpdateActiveBonuses();
        }
        
        /// <summary>
        /// Wall bricks are Unbreakable, so the wall never blocks level completion.
        /// </summary>
        private static bool AnyBrickLeft()
        {
            foreach (CBrick brickIndex in Gameplay.Bricks)
            {
                if(brickIndex.Code != EBrickCode.Border && brickIndex.Code != EBrickCode.Unbreakable)
                {
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Counts the same bricks that AnyBrickLeft looks for.
        /// </summary>
        static int BricksLeft()
        {
            int result = 0;
            foreach (CBrick brickIndex in Gameplay.Bricks)
            {
                if(brickIndex.Code != EBrickCode.Border && brickIndex.Code != EBrickCode.Unbreakable)
                {
                    result++;
                }
            }
            return result;
        }
        
        /// <summary>
        /// Does nothing while a menu is open. The game can only be paused while playing, while
        /// fading the game elements in, or while fading them out after losing a life.
        /// </summary>
        public static void Update()
        {
            // Return if the current menu is not null (the game screen shown is in pause and the player is not playing).
            if ( MenuManager.CurrentMenu != null )
            {
                return;
            }
            
            // A disconnected controller pauses the game just like Start.
            if ( ( Gameplay.GameplayState == EGameplayState.Playing || Gameplay.GameplayState == EGameplayState.FadingInGameElements || Gameplay.GameplayState == EGameplayState.FadingOutGameElementsAfterLosingLive ) && ( ( Input.PressedState.MenuStart && ! Input.PreviousPressedState.MenuStart ) || ( ! Input.LastUsedPlayerIndexIsConnected ) ) )
            { // The player pressed the Start button to pause the game or the controller was disconnected.
                Input.SetAllPreviousMenuPressed(); // To avoid wrongly using the keys once he resumes the game.
                Globals.MenuMain.Show();
                Sounds.MenuSelect.Play();
                return;
            }

            switch(Gameplay.GameplayState)
            {
                case EGameplayState.Playing:
                    Gameplay.UpdatePlaying();
                    
                    if ( Gameplay.Balls.Count == 0 )
                    {
                        Gameplay.GameplayState = EGameplayState.FadingOutGameElementsAfterLosingLive;
                        Sounds.PlayDead();
                    }
                    // This check comes after the lost-ball test. Clearing the last brick in the
                    // same frame the last ball falls therefore completes the level.
                    if ( ! Gameplay.AnyBrickLeft() )
                    {
                        Sounds.Congratulations.Play();
                        Gameplay.GameplayState = EGameplayState.FadingOutGameElementsAfterCompletingLevel;
                    }
                    if ( Globals.IsTrial )
                    {
                        // In trial mode the limit triggers on level 2 once fewer than a third of
                        // its starting bricks remain. This uses integer division, so 100 bricks
                        // gives 33 and the limit triggers at 32 left. Any later level triggers it
                        // at once.
                        if ( ( Gameplay.CurrentLevel == 2 && Gameplay.BricksLeft() < Gameplay.LevelStartingBricks / 3 ) || ( Gameplay.CurrentLevel > 2 ) )
                        {
                            Input.SetAllPreviousMenuPressed();
                            new CMenuDemoAdForTrialGameplayLimit().Show();
                        }
                    }
                    break;
                    
                case EGameplayState.BackgroundFadeOut:
                    // At 0.02 per frame this takes about 50 frames. The level only loads once
                    // alpha drops below 0.
                    Gameplay.BackgroundFadeAlpha -= 0.02f;
                    if ( Gameplay.BackgroundFadeAlpha < 0 )
                    {
                        Gameplay.BackgroundFadeAlpha = 0.0f;
                        Gameplay.StartNewLevel();
                    }
                    break;
                    
                case EGameplayState.GameplayAreaUp:
                    // At 0.01 per frame the box takes 100 frames to slide up from below the screen
                    // to its resting Y.
                    Gameplay.GameplayAreaYStep += 0.01f;
                    Gameplay.GameplayAreaY = MathHelper.SmoothStep(Constants.ScreenHeight, Constants.ScreenHeight - Gameplay.GameplayRenderTarget.Height, Gameplay.GameplayAreaYStep);
                    if ( Gameplay.GameplayAreaYStep >= 1 )
                    {
                        Gameplay.GameplayState = EGameplayState.FadingInGameElements;
                    }
                    break;
                    
                case EGameplayState.GameplayAreaDown:
                    Gameplay.GameplayAreaYStep -= 0.01f;
                    Gameplay.GameplayAreaY = MathHelper.SmoothStep(Constants.ScreenHeight, Constants.ScreenHeight - Gameplay.GameplayRenderTarget.Height, Gameplay.GameplayAreaYStep);
                    if ( Gameplay.GameplayAreaYStep <= 0 )
                    {
                        // A test level always continues, reloading the same file with the next
                        // level number.
                        if ( ( Gameplay.CurrentLevel + 1 ) <= Globals.LastLevel || Globals.TestLevelFileName != null )
                        {
                            Gameplay.CurrentLevel++;
                            Gameplay.StartNewLevel();
                            new CMenuSavingGame().Show(false);
                        }
                        else
                        {
                            Gameplay.GameWasCompletedBefore = Gameplay.SaveSlot.GameCompleted;
                            Gameplay.SaveSlot.GameCompleted = true;
                            new CMenuSavingGame().Show(true);
                        }
                    }
                    break;
                
                case EGameplayState.LevelTextFadeIn:
                    // 0.02 per frame up to 2 takes 100 frames: 50 to fade in and 50 fully visible.
                    // Fading out also takes 100 frames, and the first 50 stay fully visible
                    // because SmoothStep clamps amounts above 1.
                    Gameplay.LevelTextFadeStep += 0.02f;
                    if ( Gameplay.LevelTextFadeStep >= 2 )
                    {// The text fades in with SmoothStep and stays visible; then the state changes to fade it out.
                        Gameplay.GameplayState = EGameplayState.LevelTextFadeOut;
                    }
                    break;
                    
                case EGameplayState.LevelTextFadeOut:
                    Gameplay.LevelTextFadeStep -= 0.02f;
                    if ( Gameplay.LevelTextFadeStep <= 0 )
                    {// The text has faded out, so the gameplay area starts moving up.
                        Gameplay.GameplayAreaY = Constants.ScreenHeight; // The gameplay area starts hidden below the screen.
                        Gameplay.GameplayAreaYStep = 0;
                        Gameplay.GameplayState = EGameplayState.GameplayAreaUp;
                        Sounds.Transition.Play();
                    }
                    break;
                    
                case EGameplayState.FadingOutGameElementsAfterLosingLive:
                case EGameplayState.FadingOutGameElementsAfterCompletingLevel:
                    Gameplay.UpdateRemovedBricks();
                    // Waits until the game elements, the darkness and the falling removed bricks
                    // are all gone.
                    if ( Gameplay.GameElementsFadeStep <= 0 && Gameplay.Bonus_DarknessAlphaByteLevel <= 0 && Gameplay.RemovedBricks.Count == 0 )
                    {// All the game elements have faded out.
                        if ( Gameplay.GameplayState == EGameplayState.FadingOutGameElementsAfterLosingLive )
                        {
                            // With no spare lives the game over menu is shown, but StartNewLive
                            // still runs and the state moves on. Update returns early while that
                            // menu is open.
                            if ( Gameplay.Lives == 0 )
                            {
                                new CMenuGameOver().Show();
                            }
                            else
                            {
                                Gameplay.Lives -= 1;
                            }
                            Gameplay.StartNewLive();
                            Gameplay.GameplayState = EGameplayState.FadingInGameElements;
                        }
                        else // Completed level.
                        {
                            Gameplay.GameplayState = EGameplayState.GameplayAreaDown;
                            Sounds.Transition.Play();
                        }
                    }
                    else
                    {
                        // Called twice so the darkness fades at 6 per frame during this fade-out.
                        Gameplay.DecrementDarkness();
                        Gameplay.DecrementDarkness();
                        if ( Gameplay.GameElementsFadeStep > 0 )
                        {
                            Gameplay.GameElementsFadeStep -= 0.02f;
                            Gameplay.GameElementsFadeAlpha = MathHelper.SmoothStep(0.0f, 1.0f, Gameplay.GameElementsFadeStep);
                        }
                    }
                    break;
                    
                case EGameplayState.FadingInGameElements:
                    // 0.02 per frame reaches full visibility in 50 frames.
                    Gameplay.GameElementsFadeStep += 0.02f;
                    Gameplay.GameElementsFadeAlpha = MathHelper.SmoothStep(0.0f, 1.0f, Gameplay.GameElementsFadeStep);
                    if ( Gameplay.GameElementsFadeStep >= 1 )
                    {// The game elements are completely visible.
                        // Clamped so that a later fade-out starts from exactly 1.
                        Gameplay.GameElementsFadeStep = 1.0f;
                        Gameplay.GameplayState = EGameplayState.Playing;
                    }
                    break;

                default:
                    break; // Nothing to do.
            }
        }

        #endregion // Métodos...
    }
}
