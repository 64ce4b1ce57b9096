/*
 * Runs one arena challenge from start to teardown: StartChallenge loads shared textures, lets a
 * subclass build a linked chain of rounds, counts them and resets all per-run timers, alphas and
 * reward buttons, after which the round state machine and the Update, Draw and DrawForeground
 * hooks take over. At the end, DrawRoulette spins random entries from possibleRewards in up to
 * three boxes, with rewardsClaimed deciding which boxes show a claimed reward. GiveRewardToPlayer
 * credits the player according to the reward's runtime type. ExitChallenge resets state and calls
 * EndChallengeAndReturnToLobby, which clears the map, moves the player to the gym lobby and calls
 * UnloadContent, which frees the static content manager.
 */
namespace CynoNix
{
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Content;
	using Microsoft.Xna.Framework.Graphics;
	using System;
	using System.Collections.Generic;
	
	/// <summary>
	/// Base class for challenges. Subclasses fill CreateRounds, ReturnPlayerToNormal and Update,
	/// and are tested for here by type (BattleTrainingChallenge, QuestChallenge) where rewards or
	/// prompts behave differently.
	/// </summary>
	public class DwarvesDruidsChallenge
	{
		/// <summary>
		/// Phase of the run. Here only StartChallenge (startingRound), Quit (quitting) and
		/// ResetChallenge (none) write it.
		/// </summary>
		public DwarvesDruidsChallenge.State state;
		/// <summary>
		/// Round being played and drawn by Draw and DrawForeground; it must be non-null before
		/// either is called.
		/// </summary>
		public ChallengeRound currentRound;
		/// <summary>
		/// Head of a singly linked list of rounds joined by nextRound; CreateRounds must set it
		/// before GetNumberOfRounds runs.
		/// </summary>
		public ChallengeRound startingRound;
		protected float firstTimeAlpha;
		protected Player player;
		protected Game1 game;
		protected float startingAlpha;
		protected bool fadingInUp;
		/// <summary>
		/// Defaults to 10 in the constructor.
		/// </summary>
		public int fee;
		public List<object> possibleRewards;
		public List<object> firstTimeRewards;
		public List<Button> firstTimeRewardButtons;
		public List<string> endingDialogue;
		/// <summary>
		/// Number of roulette boxes, from 1 to 3; any other value makes DrawRoulette draw only the
		/// title text.
		/// </summary>
		public int numberOfRewardsAtEnd;
		public int numberOfRounds;
		/// <summary>
		/// One-based while a run is active: StartChallenge increments it from 0 to 1 and
		/// EndChallengeAndReturnToLobby sets it back to 0.
		/// </summary>
		public int currentRoundIndex;
		public bool completed;
		public bool unlocked;
		public string name;
		/// <summary>
		/// Shared by every challenge instance, created lazily by LoadContent and disposed and
		/// nulled by UnloadContent, so each run gets a fresh manager.
		/// </summary>
		public static ContentManager content;
		public string description;
		/// <summary>
		/// Latch that makes the failure sound play once; ResetChallenge clears it.
		/// </summary>
		public bool playedFailSound;
		protected bool showingFirstTimeRewards;
		protected float enterAlpha;
		protected int chestFlashTimer;
		protected int chestFlashFrame;
		protected float endingAlpha;
		protected int endingTimer;
		protected float quittingAlpha;
		protected float goAlpha;
		protected float clearAlpha;
		protected float rewardAlpha;
		protected int startingTimer;
		protected int quittingTimer;
		protected int goTimer;
		protected int clearTimer;
		protected int rewardTimer;
		protected int roundCardPosY;
		protected int threePosY;
		protected int twoPosY;
		protected int onePosY;
		protected bool fadingOutRewards;
		protected bool enterAlphaIncreasing;
		protected bool fadingInRewards;
		protected Texture2D roundCard;
		protected Texture2D three;
		protected Texture2D two;
		protected Texture2D one;
		protected Texture2D go;
		protected Texture2D clear;
		protected Texture2D beholdText;
		protected Texture2D chestA;
		protected Texture2D chestEnter;
		protected Texture2D chestClosed;
		protected Texture2D chestOpen;
		protected Texture2D chestForeground;
		protected Texture2D firstTimeBackground;
		protected Texture2D pressA;
		protected Texture2D pressEnter;
		protected Texture2D questComplete;
		protected Texture2D questPending;
		protected Texture2D rewardGlow;
		protected Texture2D trainingComplete;
		protected Texture2D trainingPending;
		protected Texture2D box;
		protected Texture2D boxLocked;
		protected Texture2D failure;
		public string rewardQuote;
		/// <summary>
		/// Claimed rewards, drawn with their amount once claimed; null until claimed, which also
		/// keeps DrawRewardDescriptions from showing a tooltip for that slot.
		/// </summary>
		public object rewardOne;
		public object rewardTwo;
		public object rewardThree;
		/// <summary>
		/// How many roulette boxes are locked in so far; DrawRoulette uses it to choose which boxes
		/// show a claimed reward and where the confirm prompt goes.
		/// </summary>
		public int rewardsClaimed;
		public Button rewardOneButton;
		public Button rewardTwoButton;
		public Button rewardThreeButton;
		public float rewardGlowRotation;
		/// <summary>
		/// Rewards currently shown in each spinning box, rerolled every few draw calls; only
		/// rewardOne to rewardThree hold what was actually claimed.
		/// </summary>
		protected object rouletteReward1;
		protected object rouletteReward2;
		protected object rouletteReward3;
		/// <summary>
		/// Counts down once per DrawRoulette call; the spin rerolls when it reaches 0 or below.
		/// </summary>
		protected int rouletteTimer;
		
		/// <summary>
		/// Run phases. The order of the values has no meaning in the shown code; only equality
		/// checks are used.
		/// </summary>
		public enum State
		{
			none, 
			startingRound, 
			game, 
			endingRound, 
			roulette, 
			quitting
		}
		
		/// <summary>
		/// Captures Game1.g and its Player at construction, so a later replacement of
		/// Game1.g.Player is not seen by this instance. The four Y positions start at -210 and the
		/// reward chest animation starts on frame 0 with a timer of 2.
		/// </summary>
		public DwarvesDruidsChallenge()
		{
			this.firstTimeAlpha = 1f;
			this.fee = 10;
			this.game = Game1.g;
			this.player = Game1.g.Player;
			this.startingAlpha = 1f;
			this.fadingInUp = true;
			this.numberOfRewardsAtEnd = 1;
			this.possibleRewards = new List<object>();
			this.firstTimeRewards = new List<object>();
			this.endingDialogue = new List<string>();
			this.enterAlpha = 1f;
			this.chestFlashTimer = 2;
			this.chestFlashFrame = 0;
			this.roundCardPosY = -210;
			this.threePosY = -210;
			this.twoPosY = -210;
			this.onePosY = -210;
		}
		
		/// <summary>
		/// Credits one reward. Money, Karma and Experience are tested in independent ifs, and the
		/// following Equipment/Collectible/StoryItem/EnemyDrop chain is tested separately again, so
		/// an object matching several of these types receives each matching grant. Types matching
		/// none of them are ignored.
		/// </summary>
		public void GiveRewardToPlayer(object reward)
		{
			if (reward is Money)
			{
				this.player.Money += (reward as Money).Amount;
			}
			if (reward is Karma)
			{
				this.player.Karma += (reward as Karma).Amount;
			}
			if (reward is Experience)
			{
				// Battle training keeps its own experience pool, so experience won there goes to
				// that counter and not to the player's Experience.
				if (this is BattleTrainingChallenge)
				{
					(this as BattleTrainingChallenge).playerExperience += (reward as Experience).Amount;
				}
				else
				{
					this.player.Experience += (reward as Experience).Amount;
				}
			}
			if (reward is Equipment)
			{
				// Each equipment subtype is checked in its own if and passed with the same extra
				// arguments (true, true, 1, -1).
				if (reward is Hat)
				{
					this.player.AddEquipment(reward as Hat, true, true, 1, -1);
				}
				if (reward is Accessory)
				{
					this.player.AddEquipment(reward as Accessory, true, true, 1, -1);
				}
				if (reward is Weapon)
				{
					this.player.AddEquipment(reward as Weapon, true, true, 1, -1);
				}
				if (reward is Outfit)
				{
					this.player.AddEquipment(reward as Outfit, true, true, 1, -1);
				}
			}
			else if (reward is Collectible)
			{
				if (reward is Textbook)
				{
					this.player.Textbooks++;
				}
				else if (reward is LockerCombo)
				{
					(reward as LockerCombo).PickUpCollectible(false);
				}
				else if (reward is SilverKey)
				{
					this.player.SilverKeys++;
				}
			}
			else if (reward is StoryItem)
			{
				this.player.AddStoryItemWithoutPopup((reward as StoryItem).Name, 1);
			}
			else if (reward is EnemyDrop)
			{
				this.player.AddLoot((reward as EnemyDrop).Name, 1);
			}
		}
		
		/// <summary>
		/// Order matters: content is loaded before CreateRounds builds the chain, and
		/// GetNumberOfRounds needs startingRound set by CreateRounds or it throws on null. Every
		/// timer, alpha and reward field is then reset so nothing carries over from an earlier run
		/// of the same instance.
		/// </summary>
		public virtual void StartChallenge()
		{
			this.endingDialogue.Clear();
			this.LoadContent();
			this.CreateRounds();
			this.numberOfRounds = this.GetNumberOfRounds();
			this.currentRound = this.startingRound;
			this.currentRoundIndex++;
			this.quittingAlpha = 0f;
			this.quittingTimer = 0;
			this.state = DwarvesDruidsChallenge.State.startingRound;
			this.startingTimer = 0;
			this.startingAlpha = 1f;
			// Clears the effects manager's F-button rectangle lists, both normal and foreground,
			// at the start of the run.
			Chapter.effectsManager.fButtonRecs.Clear();
			Chapter.effectsManager.foregroundFButtonRecs.Clear();
			this.rewardOne = null;
			this.rewardTwo = null;
			this.rewardThree = null;
			// Fresh 70x70 buttons at Y 315 and X 0. DrawRoulette offsets its box art from whatever
			// X these buttons hold.
			this.rewardOneButton = new Button(new Rectangle(0, 315, 70, 70));
			this.rewardTwoButton = new Button(new Rectangle(0, 315, 70, 70));
			this.rewardThreeButton = new Button(new Rectangle(0, 315, 70, 70));
			this.rewardsClaimed = 0;
			this.enterAlpha = 1f;
			this.enterAlphaIncreasing = false;
			this.chestFlashTimer = 2;
			this.chestFlashFrame = 0;
			this.fadingInUp = true;
			this.fadingInRewards = false;
			this.fadingOutRewards = false;
			this.rewardTimer = 0;
			this.rewardAlpha = 0f;
			this.firstTimeAlpha = 1f;
			this.showingFirstTimeRewards = false;
		}
		
		/// <summary>
		/// Creates the shared manager only if UnloadContent has disposed it or it was never made,
		/// then loads the challenge art. It also overwrites global textures on Game1 and the game's
		/// hazard and object dictionaries, which UnloadContent later resets.
		/// </summary>
		public virtual void LoadContent()
		{
			if (DwarvesDruidsChallenge.content == null)
			{
				DwarvesDruidsChallenge.content = new ContentManager(this.game.Services);
				DwarvesDruidsChallenge.content.RootDirectory = "Content";
			}
			this.roundCard = DwarvesDruidsChallenge.content.Load<Texture2D>("Menus\\DD\\ROUND");
			this.three = DwarvesDruidsChallenge.content.Load<Texture2D>("Menus\\DD\\three");
			this.two = DwarvesDruidsChallenge.content.Load<Texture2D>("Menus\\DD\\two");
			this.one = DwarvesDruidsChallenge.content.Load<Texture2D>("Menus\\DD\\one");
			this.go = DwarvesDruidsChallenge.content.Load<Texture2D>("Menus\\DD\\go");
			this.clear = DwarvesDruidsChallenge.content.Load<Texture2D>("Menus\\DD\\clear");
			this.failure = DwarvesDruidsChallenge.content.Load<Texture2D>("Menus\\DD\\failure");
			this.beholdText = DwarvesDruidsChallenge.content.Load<Texture2D>("Menus\\DD\\Reward\\beholdText");
			this.chestA = DwarvesDruidsChallenge.content.Load<Texture2D>("Menus\\DD\\Reward\\chestA");
			this.chestClosed = DwarvesDruidsChallenge.content.Load<Texture2D>("Menus\\DD\\Reward\\chestClosed");
			this.chestEnter = DwarvesDruidsChallenge.content.Load<Texture2D>("Menus\\DD\\Reward\\chestEnter");
			this.chestForeground = DwarvesDruidsChallenge.content.Load<Texture2D>("Menus\\DD\\Reward\\chestForeground");
			this.chestOpen = DwarvesDruidsChallenge.content.Load<Texture2D>("Menus\\DD\\Reward\\chestOpen");
			this.firstTimeBackground = DwarvesDruidsChallenge.content.Load<Texture2D>("Menus\\DD\\Reward\\firstTimeBackground");
			this.pressA = DwarvesDruidsChallenge.content.Load<Texture2D>("Menus\\DD\\Reward\\pressA");
			this.pressEnter = DwarvesDruidsChallenge.content.Load<Texture2D>("Menus\\DD\\Reward\\pressEnter");
			this.questComplete = DwarvesDruidsChallenge.content.Load<Texture2D>("Menus\\DD\\Reward\\questComplete");
			this.questPending = DwarvesDruidsChallenge.content.Load<Texture2D>("Menus\\DD\\Reward\\questPending");
			this.rewardGlow = DwarvesDruidsChallenge.content.Load<Texture2D>("Menus\\DD\\Reward\\rewardGlow");
			this.trainingComplete = DwarvesDruidsChallenge.content.Load<Texture2D>("Menus\\DD\\Reward\\trainingComplete");
			this.trainingPending = DwarvesDruidsChallenge.content.Load<Texture2D>("Menus\\DD\\Reward\\trainingPending");
			this.box = DwarvesDruidsChallenge.content.Load<Texture2D>("Menus\\DD\\Reward\\box");
			this.boxLocked = DwarvesDruidsChallenge.content.Load<Texture2D>("Menus\\DD\\Reward\\boxLocked");
			
			Game1.treasureChestSheet = DwarvesDruidsChallenge.content.Load<Texture2D>("SpriteSheets\\Chest\\Chester Chest Sheet");
			Game1.treasureChestFlash = DwarvesDruidsChallenge.content.Load<Texture2D>("SpriteSheets\\Chest\\treasureChestFlash");
			Game1.treasureChestBox = DwarvesDruidsChallenge.content.Load<Texture2D>("SpriteSheets\\Chest\\treasureChestPopUp");
			this.game.mapHazards["Fire"] = DwarvesDruidsChallenge.content.Load<Texture2D>("MapAssets\\Fire");
			this.game.mapHazards["Spike Trap"] = DwarvesDruidsChallenge.content.Load<Texture2D>("MapAssets\\SpikeTrapSprite");
			Game1.interactiveObjects["ExplodingFlower"] = DwarvesDruidsChallenge.content.Load<Texture2D>("InteractiveObjects\\ExplodingFlower");
		}
		
		/// <summary>
		/// Draws a reward's icon stretched to the button rectangle, choosing the texture table by
		/// type; a type matching none of the branches draws nothing.
		/// </summary>
		public void DrawReward(SpriteBatch s, object reward, Button but, bool drawAmount = false)
		{
			if (reward is Equipment)
			{
				s.Draw(Game1.equipmentTextures[(reward as Equipment).Name], but.ButtonRec, Color.White);
				// Amount labels are only reached inside the Equipment branch, so they appear only
				// for a reward that is also Equipment. Each label is centered at X + 36: text 20
				// pixels wide starts at X + 26, and Y + 65 puts it near the bottom edge of the
				// 70-pixel icon.
				if (drawAmount)
				{
					if (reward is Money)
					{
						Game1.OutlineFont(Game1.CalibriBold_Small, s, (reward as Money).Amount.ToString("N2"), 2, (float)(but.ButtonRec.X + 36 - (int)Game1.CalibriBold_Small.MeasureString((reward as Money).Amount.ToString("N2")).X / 2), (float)(but.ButtonRec.Y + 65), Color.Black, Color.White, 1f);
					}
					if (reward is Experience)
					{
						Game1.OutlineFont(Game1.CalibriBold_Small, s, (reward as Experience).Amount.ToString(), 2, (float)(but.ButtonRec.X + 36 - (int)Game1.CalibriBold_Small.MeasureString((reward as Experience).Amount.ToString()).X / 2), (float)(but.ButtonRec.Y + 65), Color.Black, Color.White, 1f);
					}
					if (reward is Karma)
					{
						Game1.OutlineFont(Game1.CalibriBold_Small, s, (reward as Karma).Amount.ToString(), 2, (float)(but.ButtonRec.X + 36 - (int)Game1.CalibriBold_Small.MeasureString((reward as Karma).Amount.ToString()).X / 2), (float)(but.ButtonRec.Y + 65), Color.Black, Color.White, 1f);
					}
				}
			}
			else if (reward is Collectible)
			{
				if (reward is Textbook)
				{
					s.Draw((reward as Textbook).threePack ? Game1.equipmentTextures["Textbook Three Pack"] : Game1.equipmentTextures["Textbook"], but.ButtonRec, Color.White);
				}
				else if (reward is LockerCombo)
				{
					s.Draw(Game1.storyItemIcons["Piece of Paper"], but.ButtonRec, Color.White);
				}
				else if (reward is SilverKey)
				{
					s.Draw(Game1.storyItemIcons["Silver Key"], but.ButtonRec, Color.White);
				}
			}
			else if (reward is StoryItem)
			{
				s.Draw(Game1.storyItems[(reward as StoryItem).Name], but.ButtonRec, Color.White);
			}
			else if (reward is EnemyDrop)
			{
				s.Draw(EnemyDrop.allDrops[(reward as EnemyDrop).Name].texture, but.ButtonRec, Color.White);
			}
		}
		
		/// <summary>
		/// Sets the state back to none, re-arms the failure sound and clears projectiles on the
		/// current map; it does not leave the map or unload anything.
		/// </summary>
		public virtual void ResetChallenge()
		{
			this.state = DwarvesDruidsChallenge.State.none;
			this.playedFailSound = false;
			this.game.CurrentChapter.CurrentMap.ClearProjectiles();
		}
		
		/// <summary>
		/// Walks nextRound links from startingRound and counts the starting round as 1, so start
		/// -&gt; A -&gt; B -&gt; null gives 3. The chain must end in null, and startingRound must
		/// not be null.
		/// </summary>
		public int GetNumberOfRounds()
		{
			ChallengeRound challengeRound = this.startingRound;
			int num = 1;
			while (challengeRound.nextRound != null)
			{
				num++;
				challengeRound = challengeRound.nextRound;
			}
			return num;
		}
		
		/// <summary>
		/// Teardown in a fixed order: the subclass restores the player first, skills stop, then the
		/// map's timer, enemies and all drop lists are cleared. Lobby music is set before the
		/// forced map change, and the skipMapFade flag is set before it. UnloadContent comes last,
		/// after the map switch.
		/// </summary>
		public virtual void EndChallengeAndReturnToLobby()
		{
			this.ReturnPlayerToNormal();
			this.currentRoundIndex = 0;
			this.player.StopSkills(true);
			this.game.CurrentChapter.CurrentMap.hasTimer = false;
			Chapter.effectsManager.timerCleared = true;
			this.game.CurrentChapter.CurrentMap.EnemiesInMap.Clear();
			this.game.CurrentChapter.CurrentMap.Drops.Clear();
			this.game.CurrentChapter.CurrentMap.MoneyDrops.Clear();
			this.game.CurrentChapter.CurrentMap.HealthDrops.Clear();
			Chapter.skipMapFade = true;
			Game1.mapManager.maps["Gym Lobby"].currentBackgroundMusic = Sound.MusicNames.noirhalls;
			this.game.CurrentChapter.CurrentMap.ForceToNewMap(Gym.toGymLobby, GymLobby.fromGym);
			this.UnloadContent();
		}
		
		/// <summary>
		/// Confirm prompt at a fixed spot: the keyboard Enter image when no gamepad is connected,
		/// otherwise the gamepad "a" button. Both fade with enterAlpha.
		/// </summary>
		public void DrawEnter(SpriteBatch s)
		{
			if (!Game1.gamePadConnected)
			{
				s.Draw(Game1.enterButton, new Vector2(610f, 453f), Color.White * this.enterAlpha);
			}
			else
			{
				HelperMethods.DrawConsoleButton(s, Game1.consoleButtons["a"], new Rectangle(620, 445, 40, 40), HelperMethods.buttonColor * this.enterAlpha, true);
			}
		}
		
		/// <summary>
		/// Same prompt placed under a reward box: the keyboard image at buttonX + 5 and Y 423, the
		/// gamepad button in a 40x40 rectangle at buttonX + 15 and Y 420.
		/// </summary>
		public void DrawEnter(SpriteBatch s, int buttonX)
		{
			if (!Game1.gamePadConnected)
			{
				s.Draw(Game1.enterButton, new Vector2((float)(buttonX + 5), 423f), Color.White * this.enterAlpha);
			}
			else
			{
				HelperMethods.DrawConsoleButton(s, Game1.consoleButtons["a"], new Rectangle(buttonX+5 + 10, 420, 40, 40), HelperMethods.buttonColor * this.enterAlpha, true);
			}
		}
		
		/// <summary>
		/// Called every frame during the roulette. Each case rerolls its spinning slots when the
		/// timer runs out and then draws the boxes according to rewardsClaimed: claimed slots get
		/// the locked box and the claimed reward with its amount, and the rest get the open box and
		/// the spinning reward. The confirm prompt moves to the first unclaimed box and goes back
		/// to its default spot once all are claimed.
		/// </summary>
		public void DrawRoulette(SpriteBatch s)
		{
			s.Draw(this.beholdText, new Vector2(440f, 230f), Color.White);
			switch (this.numberOfRewardsAtEnd)
			{
			case 1:
				this.rouletteTimer--;
				// With the timer reset to 5, the displayed reward changes every fifth draw call.
				if (this.rouletteTimer <= 0)
				{
					this.rouletteTimer = 5;
					object obj = this.rouletteReward1;
					// Rerolls until the pick differs from the previous object, so the box visibly
					// changes each cycle. The first pick always ends at once because the previous
					// value is null. If possibleRewards holds no other object, the repeated pick
					// is kept, and if it is empty the indexer throws.
					do
					{
						this.rouletteReward1 = this.possibleRewards[Game1.randomNumberGen.Next(this.possibleRewards.Count)];
					}
					while (this.rouletteReward1 == obj && this.possibleRewards.Exists(r => r != obj));
				}
				if (this.rewardsClaimed == 0)
				{
					// The box art is offset by -106, -87 from the button so that the 70x70 icon
					// sits inside it.
					s.Draw(this.box, new Vector2((float)(this.rewardOneButton.ButtonRecX - 106), (float)(this.rewardOneButton.ButtonRecY - 87)), Color.White);
					this.DrawReward(s, this.rouletteReward1, this.rewardOneButton, false);
					// Before the first claim, the prompt waits until firstTimeAlpha has faded to
					// 0, except in quest challenges, where it shows at once.
					if (this.firstTimeAlpha <= 0f || this is QuestChallenge)
					{
						this.DrawEnter(s, this.rewardOneButton.ButtonRecX);
					}
				}
				else
				{
					s.Draw(this.boxLocked, new Vector2((float)(this.rewardOneButton.ButtonRecX - 106), (float)(this.rewardOneButton.ButtonRecY - 87)), Color.White);
					this.DrawReward(s, this.rewardOne, this.rewardOneButton, true);
					this.DrawEnter(s);
				}
				break;
			case 2:
				this.rouletteTimer--;
				if (this.rouletteTimer <= 0)
				{
					this.rouletteTimer = 5;
					// Each slot keeps its own previous value, so two slots may show the same
					// reward at the same time; only repeating a slot's own last value is avoided.
					object obj2 = this.rouletteReward1;
					object obj3 = this.rouletteReward2;
					do
					{
						this.rouletteReward1 = this.possibleRewards[Game1.randomNumberGen.Next(this.possibleRewards.Count)];
					}
					while (this.rouletteReward1 == obj2 && this.possibleRewards.Exists(r => r != obj2));
					do
					{
						this.rouletteReward2 = this.possibleRewards[Game1.randomNumberGen.Next(this.possibleRewards.Count)];
					}
					while (this.rouletteReward2 == obj3 && this.possibleRewards.Exists(r => r != obj3));
				}
				if (this.rewardsClaimed == 0)
				{
					s.Draw(this.box, new Vector2((float)(this.rewardOneButton.ButtonRecX - 106), (float)(this.rewardOneButton.ButtonRecY - 87)), Color.White);
					this.DrawReward(s, this.rouletteReward1, this.rewardOneButton, false);
					s.Draw(this.box, new Vector2((float)(this.rewardTwoButton.ButtonRecX - 106), (float)(this.rewardTwoButton.ButtonRecY - 87)), Color.White);
					this.DrawReward(s, this.rouletteReward2, this.rewardTwoButton, false);
					if (this.firstTimeAlpha <= 0f || this is QuestChallenge)
					{
						this.DrawEnter(s, this.rewardOneButton.ButtonRecX);
					}
				}
				else if (this.rewardsClaimed < 2)
				{
					s.Draw(this.boxLocked, new Vector2((float)(this.rewardOneButton.ButtonRecX - 106), (float)(this.rewardOneButton.ButtonRecY - 87)), Color.White);
					this.DrawReward(s, this.rewardOne, this.rewardOneButton, true);
					s.Draw(this.box, new Vector2((float)(this.rewardTwoButton.ButtonRecX - 106), (float)(this.rewardTwoButton.ButtonRecY - 87)), Color.White);
					this.DrawReward(s, this.rouletteReward2, this.rewardTwoButton, false);
					this.DrawEnter(s, this.rewardTwoButton.ButtonRecX);
				}
				else
				{
					s.Draw(this.boxLocked, new Vector2((float)(this.rewardOneButton.ButtonRecX - 106), (float)(this.rewardOneButton.ButtonRecY - 87)), Color.White);
					this.DrawReward(s, this.rewardOne, this.rewardOneButton, true);
					s.Draw(this.boxLocked, new Vector2((float)(this.rewardTwoButton.ButtonRecX - 106), (float)(this.rewardTwoButton.ButtonRecY - 87)), Color.White);
					this.DrawReward(s, this.rewardTwo, this.rewardTwoButton, true);
					this.DrawEnter(s);
				}
				break;
			case 3:
				this.rouletteTimer--;
				if (this.rouletteTimer <= 0)
				{
					this.rouletteTimer = 5;
					object obj4 = this.rouletteReward1;
					object obj5 = this.rouletteReward2;
					object obj6 = this.rouletteReward3;
					do
					{
						this.rouletteReward1 = this.possibleRewards[Game1.randomNumberGen.Next(this.possibleRewards.Count)];
					}
					while (this.rouletteReward1 == obj4 && this.possibleRewards.Exists(r => r != obj4));
					do
					{
						this.rouletteReward2 = this.possibleRewards[Game1.randomNumberGen.Next(this.possibleRewards.Count)];
					}
					while (this.rouletteReward2 == obj5 && this.possibleRewards.Exists(r => r != obj5));
					do
					{
						this.rouletteReward3 = this.possibleRewards[Game1.randomNumberGen.Next(this.possibleRewards.Count)];
					}
					while (this.rouletteReward3 == obj6 && this.possibleRewards.Exists(r => r != obj6));
				}
				if (this.rewardsClaimed == 0)
				{
					s.Draw(this.box, new Vector2((float)(this.rewardOneButton.ButtonRecX - 106), (float)(this.rewardOneButton.ButtonRecY - 87)), Color.White);
					this.DrawReward(s, this.rouletteReward1, this.rewardOneButton, false);
					s.Draw(this.box, new Vector2((float)(this.rewardTwoButton.ButtonRecX - 106), (float)(this.rewardTwoButton.ButtonRecY - 87)), Color.White);
					this.DrawReward(s, this.rouletteReward2, this.rewardTwoButton, false);
					s.Draw(this.box, new Vector2((float)(this.rewardThreeButton.ButtonRecX - 106), (float)(this.rewardThreeButton.ButtonRecY - 87)), Color.White);
					this.DrawReward(s, this.rouletteReward3, this.rewardThreeButton, false);
					if (this.firstTimeAlpha <= 0f || this is QuestChallenge)
					{
						this.DrawEnter(s, this.rewardOneButton.ButtonRecX);
					}
				}
				else if (this.rewardsClaimed < 2)
				{
					s.Draw(this.boxLocked, new Vector2((float)(this.rewardOneButton.ButtonRecX - 106), (float)(this.rewardOneButton.ButtonRecY - 87)), Color.White);
					this.DrawReward(s, this.rewardOne, this.rewardOneButton, true);
					s.Draw(this.box, new Vector2((float)(this.rewardTwoButton.ButtonRecX - 106), (float)(this.rewardTwoButton.ButtonRecY - 87)), Color.White);
					this.DrawReward(s, this.rouletteReward2, this.rewardTwoButton, false);
					s.Draw(this.box, new Vector2((float)(this.rewardThreeButton.ButtonRecX - 106), (float)(this.rewardThreeButton.ButtonRecY - 87)), Color.White);
					this.DrawReward(s, this.rouletteReward3, this.rewardThreeButton, false);
					this.DrawEnter(s, this.rewardTwoButton.ButtonRecX);
				}
				else if (this.rewardsClaimed < 3)
				{
					s.Draw(this.boxLocked, new Vector2((float)(this.rewardOneButton.ButtonRecX - 106), (float)(this.rewardOneButton.ButtonRecY - 87)), Color.White);
					this.DrawReward(s, this.rewardOne, this.rewardOneButton, true);
					s.Draw(this.boxLocked, new Vector2((float)(this.rewardTwoButton.ButtonRecX - 106), (float)(this.rewardTwoButton.ButtonRecY - 87)), Color.White);
					this.DrawReward(s, this.rewardTwo, this.rewardTwoButton, true);
					s.Draw(this.box, new Vector2((float)(this.rewardThreeButton.ButtonRecX - 106), (float)(this.rewardThreeButton.ButtonRecY - 87)), Color.White);
					this.DrawReward(s, this.rouletteReward3, this.rewardThreeButton, false);
					this.DrawEnter(s, this.rewardThreeButton.ButtonRecX);
				}
				else
				{
					s.Draw(this.boxLocked, new Vector2((float)(this.rewardOneButton.ButtonRecX - 106), (float)(this.rewardOneButton.ButtonRecY - 87)), Color.White);
					this.DrawReward(s, this.rewardOne, this.rewardOneButton, true);
					s.Draw(this.boxLocked, new Vector2((float)(this.rewardTwoButton.ButtonRecX - 106), (float)(this.rewardTwoButton.ButtonRecY - 87)), Color.White);
					this.DrawReward(s, this.rewardTwo, this.rewardTwoButton, true);
					s.Draw(this.boxLocked, new Vector2((float)(this.rewardThreeButton.ButtonRecX - 106), (float)(this.rewardThreeButton.ButtonRecY - 87)), Color.White);
					this.DrawReward(s, this.rewardThree, this.rewardThreeButton, true);
					this.DrawEnter(s);
				}
				break;
			}
		}
		
		/// <summary>
		/// Draws a hover tooltip for each claimed reward whose button the cursor is over; unclaimed
		/// slots are null and are skipped. Types are tested in the order Equipment, Collectible,
		/// StoryItem, EnemyDrop, so the first match chooses the description box.
		/// </summary>
		public void DrawRewardDescriptions(SpriteBatch s)
		{
			if (this.rewardOne != null && this.rewardOneButton.IsOver())
			{
				if (this.rewardOne is Equipment)
				{
					this.game.DescriptionBoxManager.DrawEquipDescriptions(this.rewardOne as Equipment, this.rewardOneButton.ButtonRec, true, false, true, true);
				}
				else if (this.rewardOne is Collectible)
				{
					this.game.DescriptionBoxManager.DrawCollectibleDescriptions((this.rewardOne as Collectible).collecName, (this.rewardOne as Collectible).Description, this.rewardOneButton.ButtonRec);
				}
				else if (this.rewardOne is StoryItem)
				{
					this.game.DescriptionBoxManager.DrawStoryItemDescriptions((this.rewardOne as StoryItem).Name, this.rewardOneButton.ButtonRec, false);
				}
				else if (this.rewardOne is EnemyDrop)
				{
					this.game.DescriptionBoxManager.DrawLootDescriptions((this.rewardOne as EnemyDrop).Name, this.rewardOneButton.ButtonRec, false);
				}
			}
			if (this.rewardTwo != null && this.rewardTwoButton.IsOver())
			{
				if (this.rewardTwo is Equipment)
				{
					this.game.DescriptionBoxManager.DrawEquipDescriptions(this.rewardTwo as Equipment, this.rewardTwoButton.ButtonRec, true, false, true, true);
				}
				else if (this.rewardTwo is Collectible)
				{
					this.game.DescriptionBoxManager.DrawCollectibleDescriptions((this.rewardTwo as Collectible).collecName, (this.rewardTwo as Collectible).Description, this.rewardTwoButton.ButtonRec);
				}
				else if (this.rewardTwo is StoryItem)
				{
					this.game.DescriptionBoxManager.DrawStoryItemDescriptions((this.rewardTwo as StoryItem).Name, this.rewardTwoButton.ButtonRec, false);
				}
				else if (this.rewardTwo is EnemyDrop)
				{
					this.game.DescriptionBoxManager.DrawLootDescriptions((this.rewardTwo as EnemyDrop).Name, this.rewardTwoButton.ButtonRec, false);
				}
			}
			if (this.rewardThree != null && this.rewardThreeButton.IsOver())
			{
				if (this.rewardThree is Equipment)
				{
					this.game.DescriptionBoxManager.DrawEquipDescriptions(this.rewardThree as Equipment, this.rewardThreeButton.ButtonRec, true, false, true, true);
				}
				else if (this.rewardThree is Collectible)
				{
					this.game.DescriptionBoxManager.DrawCollectibleDescriptions((this.rewardThree as Collectible).collecName, (this.rewardThree as Collectible).Description, this.rewardThreeButton.ButtonRec);
				}
				else if (this.rewardThree is StoryItem)
				{
					this.game.DescriptionBoxManager.DrawStoryItemDescriptions((this.rewardThree as StoryItem).Name, this.rewardThreeButton.ButtonRec, false);
				}
				else if (this.rewardThree is EnemyDrop)
				{
					this.game.DescriptionBoxManager.DrawLootDescriptions((this.rewardThree as EnemyDrop).Name, this.rewardThreeButton.ButtonRec, false);
				}
			}
			// firstTimeRewardButtons is indexed in parallel with firstTimeRewards, so it must have
			// at least as many entries while showingFirstTimeRewards is set.
			if (this.showingFirstTimeRewards)
			{
				for (int i = 0; i < this.firstTimeRewards.Count; i++)
				{
					if (this.firstTimeRewardButtons[i].IsOver())
					{
						object obj = this.firstTimeRewards[i];
						if (obj is Equipment)
						{
							this.game.DescriptionBoxManager.DrawEquipDescriptions(obj as Equipment, this.firstTimeRewardButtons[i].ButtonRec, true, false, true, true);
						}
						else if (obj is Collectible)
						{
							this.game.DescriptionBoxManager.DrawCollectibleDescriptions((obj as Collectible).collecName, (obj as Collectible).Description, this.firstTimeRewardButtons[i].ButtonRec);
						}
						else if (obj is StoryItem)
						{
							this.game.DescriptionBoxManager.DrawStoryItemDescriptions((obj as StoryItem).Name, this.firstTimeRewardButtons[i].ButtonRec, false);
						}
						else if (obj is EnemyDrop)
						{
							this.game.DescriptionBoxManager.DrawLootDescriptions((obj as EnemyDrop).Name, this.firstTimeRewardButtons[i].ButtonRec, false);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Full exit: the state reset and projectile clearing happen before the player is moved to
		/// the lobby and content is freed.
		/// </summary>
		public virtual void ExitChallenge()
		{
			this.ResetChallenge();
			this.EndChallengeAndReturnToLobby();
		}
		
		/// <summary>
		/// Subclass hook; EndChallengeAndReturnToLobby calls it first, before skills stop and the
		/// map is cleared.
		/// </summary>
		public virtual void ReturnPlayerToNormal()
		{
		}
		
		/// <summary>
		/// Subclass hook that must build the round chain and set startingRound; StartChallenge
		/// calls it right after LoadContent.
		/// </summary>
		public virtual void CreateRounds()
		{
		}
		
		public virtual void Update()
		{
		}
		
		/// <summary>
		/// Only sets the state. Nothing in this class acts on quitting, so the exit itself is left
		/// to whatever reads the state.
		/// </summary>
		public virtual void Quit()
		{
			this.state = DwarvesDruidsChallenge.State.quitting;
		}
		
		/// <summary>
		/// Draws the round timer and the failure overlay on top of the scene.
		/// </summary>
		public virtual void DrawForeground(SpriteBatch s)
		{
			if (this.currentRound.hasTimer)
			{
				s.Draw(Game1.timerBox, new Vector2(558f, 54f), Color.White);
				// timeToComplete is shown as minutes:seconds. For 125.7, the whole part 125 gives
				// 125 % 60 = 5 and 125 / 60 gives 2, so the text becomes "2:05". A value of 120
				// gives "2:00", and zero or below always shows "0:00".
				int num = (int)this.currentRound.timeToComplete % 60;
				string text = (int)(this.currentRound.timeToComplete / 60f) + ":" + num;
				if (num == 0)
				{
					text = (int)(this.currentRound.timeToComplete / 60f) + ":00";
				}
				else if (num < 10)
				{
					text = (int)(this.currentRound.timeToComplete / 60f) + ":0" + num;
				}
				if (this.currentRound.timeToComplete <= 0f)
				{
					text = "0:00";
				}
				// Centers the text horizontally on the timer box drawn at X 558.
				s.DrawString(Game1.scoreboardFont, text, new Vector2((float)(558 + Game1.timerBox.Width / 2) - Game1.scoreboardFont.MeasureString(text).X / 2f, 72f), Color.Red);
			}
			// The overlay appears once the dead player has started the death animation (MoveFrame
			// above 0), or at once after a self-destruct.
			if ((this.player.playerState == Player.PlayerState.dead && this.player.MoveFrame > 0) || this.player.selfDestructed)
			{
				// Opacity is (deathTimer - 30) / 100: 0 at deathTimer 30, 0.5 at 80 and full at
				// 130. Below 30 the value is negative and nothing is visible.
				s.Draw(this.failure, new Vector2((float)(640 - this.failure.Width / 2), 242f), Color.White * ((this.player.deathTimer - 30f) / 100f));
				// All music stops and the fail sound plays on the first frame only; the flag is
				// set on every frame the overlay shows and is cleared only by ResetChallenge.
				if (!this.playedFailSound)
				{
					Sound.StopAllMusic();
					Sound.PlayGlobalSoundEvent("popup_d_and_d_fail");
				}
				this.playedFailSound = true;
			}
		}
		
		/// <summary>
		/// Drawing of the scene is left to the current round.
		/// </summary>
		public virtual void Draw(SpriteBatch s)
		{
			this.currentRound.Draw(s);
		}
		
		/// <summary>
		/// Points the shared global textures back to Game1.whiteFilter before the manager is
		/// unloaded, so they no longer refer to textures this manager disposes. It also unloads the
		/// challenge sound bank and the manager's enemies. The null check lets this run more than
		/// once.
		/// </summary>
		public virtual void UnloadContent()
		{
			Game1.treasureChestSheet = Game1.whiteFilter;
			Game1.treasureChestFlash = Game1.whiteFilter;
			Game1.treasureChestBox = Game1.whiteFilter;
			this.game.mapHazards["Fire"] = Game1.whiteFilter;
			this.game.mapHazards["Spike Trap"] = Game1.whiteFilter;
			Game1.interactiveObjects["ExplodingFlower"] = Game1.whiteFilter;
			Sound.UnloadSoundBank("d_and_d");
			this.game.dwarvesDruidsChallengeManager.UnloadEnemies();
			if (DwarvesDruidsChallenge.content != null)
			{
				DwarvesDruidsChallenge.content.Unload();
				DwarvesDruidsChallenge.content.Dispose();
				DwarvesDruidsChallenge.content = null;
			}
		}
	}
}
