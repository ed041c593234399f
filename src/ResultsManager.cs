/*
 * Singleton that turns a finished multiplayer match into rewards and then opens the results
 * screen. NewResultsScreen is the entry point. In infection mode it pays by the local player's
 * state and which side won; in other modes it passes the caller's player list to AwardTrophy,
 * which pays by the local player's rank in that list. Every payout goes through AwardCredits,
 * which deposits currency, grants the same amount as EXP and sets the achievement win and podium
 * flags. SortByScore writes a score-descending copy of the Photon player list into PlayersFinal,
 * the same field AwardTrophy reads.
 */
using UnityEngine;
using System;

public class ResultsManager : MonoBehaviour {
    public static ResultsManager Instance;
    public ModeType GameMode;
    private PhotonPlayer[] Players;
    private PhotonPlayer[] PlayersFinal;
    public int BuyingTile = 0;
    ResultsState _resultsState;

    /// <summary>
    /// Base payouts by place. infectionTagReward is paid per tag to infection players outside the
    /// listed states when survivors win.
    /// </summary>
    int                 firstPlaceReward = 15,
                        secondPlaceReward = 10,
                        thirdPlaceReward = 5,
                        bonusPlaceReward = 1,
                        infectionTagReward = 3;
    string[]            positionList = { "1st", "2nd", "3rd", "4th", "5th", "6th", "7th", "8th", "9th", "10th", "11th", "12th", "13th", "14th", "15th", "16th" };
    /// <summary>
    /// Divisors for the first-place margin bonus: the score lead is divided by 2 in star mode, by 5
    /// in king of the hill, and by 1 in flag, endurance race and deathmatch.
    /// </summary>
    int                 coinMultiplier = 2, flagMultiplier = 1, kohMultiplier = 5;

    #region Singleton
    /// <summary>
    /// Keeps the first instance; any later copy destroys its own GameObject immediately.
    /// </summary>
    private void Awake()
    {
        if (Instance)
        {
            DestroyImmediate(this.gameObject);
        }
        else
        {
            Instance = this;
        }
    }
    #endregion

    public void NewResultsScreen(BaseMode gameMode, bool zombiesWin, bool hostZombie, bool taggedZombie, 
        int playersTaggedByUs,
        PhotonPlayer[] PlayerLists)
    {
        BuyingTile = 0;
        TargetArrow.Instance.RemoveTarget();

        GameMode = gameMode.ThisMode;

        int position = 1;
        int winnings = 0;
        int expamount = 5;

        // Non-infection modes rank by the caller's list as given; infection mode replaces it with
        // a copy of the Photon list.
        PlayersFinal = PlayerLists; 
        PlayerState tmpState = CustomPropertiesHelper.instance.state;
        if (gameMode.ThisMode == ModeType.InfectionMode)
        {
            PlayersFinal = new PhotonPlayer[PhotonNetwork.playerList.Length];
            Array.Copy(PhotonNetwork.playerList, PlayersFinal, PhotonNetwork.playerList.Length);

            int survivors = 0;
            if (zombiesWin)
            {
                UnityEngine.Debug.Log("Zombies Win!");
                // Here winnings is only a -1 or 1 win flag for the results screen. Winning zombies
                // earn two credits per tag plus a fixed 15 for the host or 5 for others, so a host
                // zombie who tagged 3 gets 6 + 15 = 21. Other states earn nothing in this branch.
                winnings = -1;
                if (tmpState == PlayerState.HostZombie)
                {
                    SaveGameHandler.instance.IncrementScore("InfectionZombieWins", 1, true, true);
                    position = 15;
                    expamount = playersTaggedByUs * 2;
                    AwardCredits(expamount + position, true, true);
                }
                else if (tmpState == PlayerState.Zombie)
                {
                    SaveGameHandler.instance.IncrementScore("InfectionZombieWins", 1, true, true);
                    position = 5;
                    expamount = playersTaggedByUs * 2;
                    AwardCredits(expamount + position, true, true);
                }
            }
            else
            {
                UnityEngine.Debug.Log("Survivors Win!");
                winnings = 1;
                // Counts survivors from each player's "state" custom property. Every player must
                // carry that property, because unboxing a missing value to byte throws.
                for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
                {
                    if ((byte)PhotonNetwork.playerList[i].customProperties["state"] == (byte)PlayerState.Survivor)
                        survivors++;
                }
                if (tmpState == PlayerState.Survivor)
                {
                    SaveGameHandler.instance.IncrementScore("InfectionSurvivorWins", 1, true, true);

                    AwardCredits(firstPlaceReward, true, true);

                    position = 15;
                    AchievementTriggerManager.Instance.SurvivorWin = true;
                    // The achievement needs seven or more survivors, counting the local one.
                    if (survivors >= 7)
                        AchievementTriggerManager.Instance.HitTrigger("Can't Touch This");
                }
                else if (tmpState == PlayerState.Zombie)
                {
                    // Losing zombies earn one credit per tag plus 1, or plus 10 for the host, with
                    // neither the win nor the podium flag set.
                    position = 1;
                    expamount = playersTaggedByUs;
                    AwardCredits(expamount + position, false, false);
                }
                else if (tmpState == PlayerState.HostZombie)
                {
                    position = 10;
                    expamount = playersTaggedByUs;
                    AwardCredits(expamount + position, false, false);
                }
                else if (tmpState == PlayerState.None)
                {
                    UnityEngine.Debug.LogError("Zombie mode blank player");
                }
                else // everyone else gets some EXP for keeping it up...
                {
                    // expamount starts at 5, so 2 tags give 5 + 2 × 3 = 11.
                    expamount += playersTaggedByUs * infectionTagReward;
                    AwardCredits(expamount, false, false);
                }
            }
            // In infection mode, position and expamount carry reward figures, not a rank.
            MainUIControler.Instance.OpenMultiPlayerResultsScreen(gameMode,winnings,position,expamount,tmpState);
        }
        else
        {
            AwardTrophy(gameMode);
        }
    }
    /// <summary>
    /// Insertion sort of the Photon player list into PlayersFinal, highest GetScore first. Each new
    /// player goes before the first ranked entry it strictly beats, and the rest shift down one
    /// from the tempArray snapshot; a player that beats none is appended at endOfList + 1. Because
    /// the test is strict, tied players keep list order. Scores 3, 7 and 5 end as 7, 5, 3.
    /// </summary>
    private void SortByScore()
    {
        Players = new PhotonPlayer[PhotonNetwork.playerList.Length];
        Array.Copy(PhotonNetwork.playerList, Players, PhotonNetwork.playerList.Length);

        PlayersFinal = new PhotonPlayer[PhotonNetwork.playerList.Length];
        Array.Copy(Players, PlayersFinal, PhotonNetwork.playerList.Length);
        PhotonPlayer[] tempArray = new PhotonPlayer[PhotonNetwork.playerList.Length];
        int endOfList = 0;
        for (int i = 0; i < Players.Length; i++)
        {
            if (i == 0)
                PlayersFinal[0] = Players[0];
            else
            {
                for (int j = 0; j <= endOfList; j++)
                {
                    if (Players[i].GetScore() > PlayersFinal[j].GetScore())
                    {
                        Array.Copy(PlayersFinal, tempArray, PhotonNetwork.playerList.Length);
                        PlayersFinal[j] = Players[i];
                        for (int x = j; x <= endOfList; x++)
                        {
                            PlayersFinal[x + 1] = tempArray[x];
                        }
                        // Moving j past endOfList ends the inner loop once the player is placed.
                        j = endOfList + 1;
                    }
                    else if (j == endOfList)
                    {
                        PlayersFinal[j + 1] = Players[i];
                    }
                }
                endOfList++;
            }
        }
    }
    private void AwardTrophy(BaseMode mode)
    {
        float highScore = -1, secondScore = -1;
        int positionCoefficient = 0, winnings = 0;
        int position = 0;
        int tmpScore = PhotonNetwork.player.GetScore();

        // Rank is 1-based. It stays 0 if the local player is absent, which falls through to the
        // last branch.
        for (int i = 0; i < PlayersFinal.Length; i++) { if (PlayersFinal[i].isLocal) { position = i + 1; break; } }
        
        
            // Reads PlayersFinal[1], so the list needs at least two players.
            highScore = PlayersFinal[0].GetScore(); secondScore = PlayersFinal[1].GetScore();


        if (position == 1)
        {
            highScore = PlayersFinal[0].GetScore();
            // In these modes first place also earns a bonus from its lead over second; other modes
            // pay the flat first-place reward.
            if (GameMode == ModeType.FlagMode || GameMode == ModeType.StarMode || GameMode == ModeType.EnduranceRaceMode || GameMode == ModeType.DeathmatchMode || GameMode == ModeType.KingOfHill)
            {
                int bonus = 0, difference = 0;

                switch (GameMode)
                {
                    case ModeType.StarMode:
                        {
                            difference = coinMultiplier;
                            break;
                        }
                    case ModeType.KingOfHill:
                        {
                            difference = kohMultiplier;
                            break;
                        }
                    default:
                        {
                            difference = flagMultiplier;
                            break;
                        }
                }



                // Integer division drops remainders. In king of the hill a lead of 27 to 12 gives
                // 15 / 5 = 3, which is shown as winnings, and 3 + 15 = 18 credits are paid.
                int tmpDiff = PlayersFinal[0].GetScore() - PlayersFinal[1].GetScore();
                bonus += tmpDiff / difference;
                winnings = bonus;
                bonus += firstPlaceReward;
                mode.IncreaseWins();
                AwardCredits(bonus, true, true);
            }
            else
            { 
                mode.IncreaseWins();

                AwardCredits(firstPlaceReward, true, true);
            }
            positionCoefficient = firstPlaceReward;
            if (GameMode == ModeType.FlagMode)
            {
                // A flag win by one point or less marks the clutch finish.
                if ((PlayersFinal[0].GetScore() - PlayersFinal[1].GetScore()) <= 1)
                {
                    AchievementTriggerManager.Instance.ClutchFlagFinish = true;
                }
            }
        }
        else if (position == 2)
        {
            int factor = 0;
            if (GameMode == ModeType.FlagMode)
            {
                factor = flagMultiplier;
            }
            else
            {
                factor = coinMultiplier;
            }
            // Both branches pay the flat second-place reward as a podium finish without a win.
            if (GameMode == ModeType.FlagMode || GameMode == ModeType.StarMode || GameMode == ModeType.EnduranceRaceMode || GameMode == ModeType.DeathmatchMode)
            {
                AwardCredits(secondPlaceReward, false, true);

            }
            else
            {
                AwardCredits(secondPlaceReward, false, true);

            }
            winnings = 0;
            positionCoefficient = secondPlaceReward;
        }
        else if (position == 3)
        {
            winnings = 0;
            positionCoefficient = thirdPlaceReward;

            AwardCredits(thirdPlaceReward, false, true);

        }
        else
        {
            // Fourth place or lower, or a local player not in the list, earns 1 credit with
            // neither flag set.
            positionCoefficient = bonusPlaceReward;

            AwardCredits(bonusPlaceReward, false, false);

        }
        // positionCoefficient holds the base reward of the place reached.
        MainUIControler.Instance.OpenMultiPlayerResultsScreen(mode,position, positionCoefficient, winnings, PlayerState.None);

    }
    /// <summary>
    /// The same amount is deposited and given as EXP; the two flags overwrite any values set by an
    /// earlier call.
    /// </summary>
    private void AwardCredits(int amount, bool gameWon, bool podium)
    {
        CurrencyManager.Instance.Deposit(amount);
        PlayerLevel.Instance.GiveEXP(amount);
        AchievementTriggerManager.Instance.GameWon = gameWon;
        AchievementTriggerManager.Instance.PodiumFinish = podium;
    }
}
