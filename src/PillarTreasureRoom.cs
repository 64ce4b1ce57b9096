/*
 * Sets up a single-screen 1280x720 treasure room with nine Textbook collectibles and one exit
 * portal, and adds a background and two tiling parallax textures in LoadContent. Each animation
 * update moves a shared scroll offset (posX, posY) diagonally. DrawBackgroundAndParallax uses that
 * offset as the source origin of both wrapped layers, with the back layer at half speed. The map's
 * own music and ambience hooks are empty.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.ComponentModel.Design;
using static CynoNix.Enemy;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Steamworks;


namespace CynoNix
{
    public class PillarTreasureRoom: MapClass
    {
        //texture elems
        Texture2D parallax1, parallax2;

        public static Portal toLastMap;
        /// <summary>
        /// Scroll offsets in texture pixels, lowered 1.5 per update and not reset on entry.
        /// Negative values still draw because the layers use wrap sampling.
        /// </summary>
        float posX, posY;


        RogueHamMelt hammelt;
        
        TreasureChest chest1, chest2;

        

        public PillarTreasureRoom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapWidth = 1280;
            mapHeight = 720;
            

            mapName = "Pillars Treasure Room";
            displayName = "Treasure Room";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 6;
            yScroll = false;

            zoomLevel = 1f;
            // AddPlatforms runs before SetPortals because the exit portal is placed on
            // platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            //open world collectible generation

            collectibles.Add("1", new Textbook(512, mapRec.Y + 151 + 70, 0, false));
            // Each y adds 70 to a hand-picked height, and the third argument cycles 0–3 across the
            // nine books.
            collectibles.Add("2", new Textbook(1000, mapRec.Y + 425 + 70, 1, false));
            collectibles.Add("3", new Textbook(864, mapRec.Y + 286 + 70, 2, false));
            collectibles.Add("4", new Textbook(1000, mapRec.Y + 151 + 70, 3, false));

            collectibles.Add("5", new Textbook(736, mapRec.Y + 119 + 70, 0, false));
            collectibles.Add("6", new Textbook(655, mapRec.Y + 286 + 70, 1, false));
            collectibles.Add("7", new Textbook(759, mapRec.Y + 453 + 70, 2, false));
            collectibles.Add("8", new Textbook(545, mapRec.Y + 453 + 70, 3, false));

            collectibles.Add("9", new Textbook(440, mapRec.Y + 318 + 70, 0, false));


        }

        public override void ResetMapAssetsOnEnter()
        {
           
            base.ResetMapAssetsOnEnter();
            
        }

     
        public override void LoadContent()
        {
            base.LoadContent();

            // Appended to the inherited background list after base.LoadContent.
            background.Add(content.Load<Texture2D>(@"Maps\TreasureRoom\background"));

            parallax1 = content.Load<Texture2D>(@"Maps\TreasureRoom\parallax");
            parallax2 = content.Load<Texture2D>(@"Maps\TreasureRoom\parallax2");

        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();

        }

     
        /// <summary>
        /// Left empty, so the call in Update produces no ambience from this map; the music hook
        /// below is the same.
        /// </summary>
        public override void PlayAmbience()
        {

        }

        public override void PlayBackgroundMusic()
        {
         
        }

      

        public override void Update()
        {
            base.Update();

            PlayAmbience();
            PlayBackgroundMusic();

        }
          
        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            // Both offsets fall 1.5 per update, so after 100 updates each is -150 and the layers
            // have drifted diagonally.
            posX -= 1.5f;
            posY -= 1.5f;

        }



        public override void SetPortals()
        {
            base.SetPortals();


            // Exit at x 175 on platforms[0], with door type none.
            toLastMap = new Portal(175, platforms[0], mapName, Portal.DoorType.none);

        }

        //sets the azteca controller to the actual placed portal (next map)
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            //put this portal scene on item1 the next scene on item2
            portals.Add(toLastMap, PillarsOfCreation.toTreasureRoom);

        }


   



        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

        }

        /// <summary>
        /// Each layer samples a MapWidth x MapHeight window of its texture, starting at the scroll
        /// offset. LinearWrap repeats the texture outside its bounds, so the window can keep
        /// moving. parallax2 uses half the offset (posX -150 gives source x -75), so it drifts at
        /// half the speed of parallax1.
        /// </summary>
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            //background region
            base.DrawBackgroundAndParallax(s, camera);

            //second parallax layer
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, null, null, camera.GetTransform(.4f, this, game));

           

            //second parallaxing

            s.Draw(parallax2, new Vector2(0, 0), new Rectangle((int)(posX/2), (int)(posY/2), MapWidth, MapHeight), Color.White);

          

            // Ending this batch first puts parallax2 beneath parallax1, which is drawn in the next
            // batch with the same 0.4 transform.
            s.End();

            //first parallax layer
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, null, null, camera.GetTransform(.4f, this, game));



            //first parallaxing
            s.Draw(parallax1, new Vector2(0, 0), new Rectangle((int)posX, (int)posY, MapWidth, MapHeight), Color.White);

            s.End();


        }





    }
}
