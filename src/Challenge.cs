/*
 * The qualifier the Bats and Goblin Den II quests name the round type under:
 * Challenge.ChallengeRound is the game's own ChallengeRound.
 */
global using Challenge = CynoNix;
