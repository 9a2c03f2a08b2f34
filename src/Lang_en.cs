/// <summary>
/// Builds the English text table: the constructor replaces the inherited hash field with a new
/// Hashtable and fills it with one display string for each Texts key. Each entry is written with
/// the indexer, so if a key is set twice the last value wins and no exception is raised. Reading
/// hash with a key that is not set here returns null, as a Hashtable indexer does. Two entries read
/// GameManager.Instance while the constructor runs, so that instance has to exist before a Lang_en
/// is created.
/// </summary>
public class Lang_en : Lang
{
	/// <summary>
	/// Each instance builds its own table, so a second Lang_en allocates and fills a separate
	/// Hashtable instead of sharing the first one.
	/// </summary>
	public Lang_en()
	{
		// Assigning a fresh Hashtable drops anything the field held before, so the table contains
		// exactly the entries written below.
		hash = new System.Collections.Hashtable ();

		// Room titles do not follow their key names. For example, roomTitle_beginner shows "MAIN"
		// and roomTitle_gold shows "MASTERS", so read the text here rather than guessing it from
		// the key.
		hash [Texts.roomTitle_beginner] = "MAIN";
		hash [Texts.roomTitle_gold] = "MASTERS";
		hash [Texts.roomTitle_highRoller] = "HIGH ROLLERS";
		hash [Texts.roomTitle_vip] = "VIP";
		hash [Texts.roomTitle_tournaments] = "TOURNAMENTS";

		hash [Texts.welcomeMessage] = "WELCOME TO PASHA BACKGAMMON";
		hash [Texts.connectToFacebook] = "LOGIN WITH FACEBOOK";

		hash [Texts.total] = "Total";
		hash [Texts.onlines] = "Onlines";

		// The "\n" puts a line break in the text and makes a two-line label. inviteFriends_menubtn
		// holds the same words on one line, so each layout gets its own key.
		hash [Texts.inviteFriends] = "Invite\nFriends";
		hash [Texts.inviteFriends_menubtn] = "Invite Friends";
		hash [Texts.youDontHaveCoins] = "You don't have enough coins!";
		hash [Texts.newGame] = "NEW GAME";

		hash [Texts.connectionLost] = "Connection lost!"; 
		hash [Texts.youHaveExceededIdleTime]= "You have exceeded the maximum user idle time";
		hash [Texts.pleaseCheckYourConnection]= "Please check your connection";
		hash [Texts.youHaveVeenBanned] = "You have been banned";
		hash [Texts.dueToUnknownReason] = "due to unknown reason";
		hash [Texts.youAreNotVip] = "You are not a VIP member!\nOnly VIP members can login here...";

		hash [Texts.game] = "GAME";
		// Starts with a space so it reads correctly when other text is placed directly before it.
		// Trimming the space would run the words together.
		hash [Texts.wantsToJoinYourGame] = " wants to join your game";
		hash [Texts.gameOwnerCanceled] = "Game owner canceled your request!";
		hash [Texts.opponentResigned] = "Opponent resigned all game!";
		hash [Texts.opponentWantingToResign] = "Opponent is wanting to resign";

		hash [Texts.resign] = "RESIGN";
		hash [Texts.singleGame] ="Single game";
		hash [Texts.gammonX2] = "Gammon (x2)";
		hash [Texts.backgammonX3] = "Backgammon (x3)";
		hash [Texts.entireMatch] = "Entire match";
		hash [Texts.thankYouVeryMuch] = "Thank you very much your payment!\nGood luck!";
		// Also begins with a space and contains no amount of its own, so the number has to be
		// placed in front of it.
		hash [Texts.bonusAdded] = " bonus coins added\nGood luck!";
		hash [Texts.error] = "ERROR";

		hash [Texts.youCantWatch] = "You can't watch now, please try later!" ;
		hash [Texts.youDontHaveCoinsToJoin]="You don't have enough coin to join this game!";
		hash [Texts.youHaveAnActiveRequest]="You have an active request please wait response of your request!";
		hash [Texts.waitinOpponentResponse]="Waiting oppenent response to join this game!";

		hash [Texts.player] = "Player";
		hash [Texts.players] = "Players";
		hash [Texts.matchTo] = "Match To";
		hash [Texts.bet] = "Bet";
		hash [Texts.betLimit] = "Bet Limit";
		hash [Texts.close] = "Close";
		hash [Texts.play] = "Play";
		hash [Texts.vipOptions] = "VIP Member Options";
		hash [Texts.createNewGame] = "CREATE NEW GAME";
		hash [Texts.privateGame] = "Private Game";
		hash [Texts.noSpectator] = "No Spectator";
		hash [Texts.newBrGame] = "NEW\nGAME";
		hash [Texts.limit] = "Limit";
		hash [Texts.pleaseWaitYourTurn] = "Please wait your turn!";
		hash [Texts.youLost] = "YOU LOST";
		// The {x} token is plain text in the table. Nothing here replaces it, so it appears as
		// written unless the caller substitutes it. These strings cannot be passed to
		// string.Format as they are, because {x} is not a valid composite format item and causes a
		// FormatException.
		hash [Texts.youLostXCoins] ="You lost {x} coins!";
		hash [Texts.youWin] = "YOU WIN";
		hash [Texts.youWinXCoins] = "Congratulations you win {x} coins!";
		hash [Texts.rematch] = "REMATCH";
		hash [Texts.waitinOpponet] = "Waiting your opponent response!";

		hash [Texts.doubleMessage] = "DOUBLE";
		hash [Texts.chatDisabled] = "Chat disabled";
		hash [Texts.vip] = "VIP";
		hash [Texts.youAreNotVipForMessage]="You are not a VIP member!\nOnly VIP members can send message...";
		hash [Texts.opponentOffersNewGame] ="Opponent offers a new game?";
		hash [Texts.doYouWantDouble] ="Do you want to double?";

		hash [Texts.invite] = "Invite";
		hash [Texts.nolimit] = "No Limit";
		hash [Texts.buyCoins] = "Buy Coins";
		hash [Texts.match] = "MATCH";
		hash [Texts.becomeVip] = "BECOME VIP";
		hash [Texts.buyNow] ="BUY NOW";
		hash [Texts.specialOffer] = "Special Offer";
		hash [Texts.amount] ="Amount";
		hash [Texts.freeBonus] = "Free Bonus";
		hash [Texts.vipBonus] ="VIP Bonus";
		hash [Texts.price] ="Price";
		// The settings key shows "MY PROFILE", not the word "settings".
		hash [Texts.settings] ="MY PROFILE";
		hash [Texts.myAccount] ="My Account";
		hash [Texts.games] = "Games";
		hash [Texts.diceStats] = "Dice Stats";
		hash [Texts.boardSettings] = "Board Settings";
		hash [Texts.playerSince] = "Player Since";
		hash [Texts.coins] = "Coins";
		hash [Texts.totalGames] = "Total Games";
		hash [Texts.wins] = "Wins";
		hash [Texts.losses] = "Losses";
		hash [Texts.winsRate] = "Wins Rate";
		hash [Texts.noInternetConnection] = "You are not connected to the Internet";
		hash [Texts.noServerConnection] = "Connection could not be established";
		hash [Texts.quitRequest] = "Do you want to exit game";
		hash [Texts.feedback] = "FEEDBACK";
		hash [Texts.name] = "Name";
		hash [Texts.email] = "Email";
		hash [Texts.subject] = "Subject";
		hash [Texts.message] = "Message";
		hash [Texts.yourMessageSended] = "Thanks for your feedback";
		hash [Texts.feedbackFailed] = "Please fill all fields";
		hash [Texts.loading] = "LOADING";

		hash [Texts.leaderboard] = "LEADERBOARD";

		hash [Texts.INVITE_FRIENDS] = "INVITE FRIENDS";
		hash [Texts.invite_bonus_message] = "Invite your friends to earn points, each invitation {x} points!";
		hash [Texts.search_friends] = "Search Friends";
		hash [Texts.send_invite] = "Send Invite";
		hash [Texts.deselect_all] = "Deselect All";
		hash [Texts.select_all] = "Select All";

		hash [Texts.vip_club] = "VIP CLUB";
		hash [Texts.loginAsGuest] = "Login As Guest";
		hash [Texts.paymentSuccessfull]="Thank you for your purchase";
		hash [Texts.paymentInvalid] ="Payment error";
		hash [Texts.newVersionAvailable] ="A newer version is available";
		hash [Texts.update]= "Update";
		hash [Texts.later]= "Later";

		// The tournament key shows "Tournament Name". tournament_Players repeats the text of
		// players, but it is a separate key, so each screen's wording can change on its own.
		hash [Texts.tournament]="Tournament Name";
		hash [Texts.tournament_Players]="Players";
		hash [Texts.tournament_Length]="Length";
		hash [Texts.tournament_EntryFee]="Entry Fee";
		hash [Texts.tournament_prize]="Prize";

		hash [Texts.tournament_register]="Register";
		hash [Texts.tournament_unregister] ="Unregister";
		hash [Texts.youRegisteredATournament] ="You registered a tournament\nyou can play only a tournament game!";
		hash [Texts.exitTournamentSure] = "Do you want to unregister tournament?";
		hash [Texts.youNeedToLoginForTournament] ="You must log in with your Facebook account to register for a tournament";
		hash [Texts.selectCountry] = "Choose Your Country";
		hash [Texts.change] = "Change";
		hash [Texts.youHaveNoInvitableFriends] ="You have no invitable friends";
		hash [Texts.congratulationsYouWon] ="Congratulations you won the game";
		hash [Texts.sorryYouLost] = "Sorry you lost the game";
		// A single connecting word stored under the key forr. Whatever joins it with other strings
		// supplies the spacing around it.
		hash [Texts.forr] ="for";

		// VIP
		hash [Texts.vipClubAdvantages]="VIP Club Membership Advantages";
		// The six vipclubDetail entries are separate keys, one for each line of the membership
		// list, numbered 1 to 6.
		hash [Texts.vipclubDetail1]="Access to VIP rooms and tournaments";
		hash [Texts.vipclubDetail2]="Priority access to full rooms";
		hash [Texts.vipclubDetail3]="Vip emoticons";
		hash [Texts.vipclubDetail4]="10% discount any purchase";
		hash [Texts.vipclubDetail5]="Early registration for tournaments";
		hash[Texts.vipclubDetail6]="Free chat";
		hash [Texts.month]= "Month";
		hash [Texts.months]= "Months";

		hash[Texts.startdate] ="Start";

		// tournament
		hash [Texts.day]="day{s}";
		// Tournament status messages are complete sentences with no placeholders.
		hash [Texts.tournamentStarted]="Tournament started";
		hash [Texts.tournamentFinished]= "Tournament finished";
		// Uses the same {x} token as youLostXCoins, so it has the same limit with string.Format.
		hash [Texts.roundx]="Round {x}";
		hash [Texts.table]="Table";
		hash [Texts.final]="FINAL";
		hash [Texts.semifinal]="Semifinal";
		// Shown as a plain statement, while areYouSureToExitTournament and exitTournamentSure are
		// phrased as questions. Each text matches its own key.
		hash [Texts.cannotExitTournament] ="You can not exit from an active tournament";

		hash [Texts.dailyAlarmMessage]="Click to get daily free coins now";
		hash [Texts.youNeedToLoginWithFacebook] = "You must log in with your Facebook account to use this feature";
		hash [Texts.youAreAlreadyVip] = "You already have VIP membership";
		hash [Texts.vipExpireDate] = "Expire Date";
		hash [Texts.status] = "Status";
		hash [Texts.enterTournamentPassword] = "Please enter the password of tournament";
		hash [Texts.tournamentPasswordIsWrong] = "You entered an incorrect password";
		hash [Texts.waitinOpponentResponseForResign] = "Waiting oppenent response";
		hash [Texts.editProfile]="Edit Profile";
		hash [Texts.male]="Male";
		hash [Texts.female]="Female";
		hash [Texts.birthday]="Birthday";
		hash [Texts.firstName]="First Name";
		hash [Texts.lastName] = "Last Name";
		hash [Texts.dayMonthYear] = "day/month/year";
		hash [Texts.gender] = "Gender";
		hash [Texts.picture] ="Picture";
		hash [Texts.done] = "Done";
		// The text holds a "!!" marker instead of a number, so the minutes shown depend entirely
		// on what replaces that marker. The figure in the key name does not appear in the string.
		hash [Texts.registrationWillActivate30Minutes] ="Registration will activate in last !! minutes";
		// The key names mention a top 10, but the texts are period labels: top10 is "All Time",
		// dailyTop10 is "Today" and weeklyTop10 is "This Week".
		hash [Texts.top10]="All Time";
		hash [Texts.dailyTop10] = "Today";
		hash [Texts.weeklyTop10] = "This Week";
		hash [Texts.connect] = "Connect";

		hash [Texts.areYouSureToExitTournament] = "Are you sure you want to leave the tournament?";

		hash [Texts.registeredTournamentWillBegin] = "The tournament you have registered will begin in a minute";

		hash [Texts.search] ="Search";

		hash [Texts.youHaveJustWon] = "You have just won";
		hash [Texts.share] ="Share";
		hash [Texts.claim] ="Claim";
		hash [Texts.touchToSpin] = "SPIN";

		// One string carries three different brace tokens, {x}, {y} and {z}. Each must be replaced
		// separately, and any token left alone is shown literally.
		hash [Texts.playersWaitingOnQueue] = "{x} Player{y} {z} waiting on the queue";

		hash [Texts.dailyMessages1] ="Ready to challenge backgammon players around the world?";
		hash [Texts.dailyMessages2] ="Are you ready to show your skills at backgammon? Play now.";

		hash [Texts.rateUsTitle] ="Rate us";

		// The concatenation runs once, here in the constructor, so appName is captured at that
		// moment and later changes to it do not reach this text. A null appName concatenates as
		// empty text. A null GameManager.Instance throws a NullReferenceException and stops the
		// constructor.
		hash [Texts.rateUsMessageAndroid] = "You have been playing "+GameManager.Instance.appName+" for a while.\nDo you want to rate us on Google Play?";
		// Built the same way as the entry above and differs only in the store wording. Both
		// entries are created every time, whatever the platform.
		hash [Texts.rateUsMessageIos] = "You have been playing "+GameManager.Instance.appName+" for a while.\nDo you want to rate us in the App Store?";
		hash [Texts.rateBtnRate] = "Sure";
		hash [Texts.rateBtnLater] ="Ask me later";
		hash [Texts.rateBtnCancel] = "No, thanks";

		// The tutorial texts are stored exactly as written, including their letter case, and are
		// shown one per step.
		hash [Texts.tutorial_1] = "You can select the room";
		hash [Texts.tutorial_2] = "You can joIn the tournaments";
		hash [Texts.tutorial_3] = "Here you can fInd the settIngs and statIstIcs sectIon";
		hash [Texts.tutorial_4] = "Now you can enter the maIn hall";
		hash [Texts.tutorial_5] = "You can create a new game";
		hash [Texts.tutorial_6] = "Or You can joIn a game";

		// Button labels for the tutorial pages. They are separate from the general close and later
		// texts, so the two can differ.
		hash [Texts.tutorialBtn_next] = "Next";
		hash [Texts.tutorialBtn_skip] = "Skip Tutorials";

		hash [Texts.rollDice] = "Roll Dice";

		hash [Texts.informationRequired] ="INFORMATION REQUIRED";
		hash [Texts.contactFormMessage] ="Please enter your shipping address so we can send your gift to you";

		hash [Texts.address] = "Address:";
		hash [Texts.city] = "City:";
		hash [Texts.country] ="Country:";
		hash [Texts.telephone] = "Telephone:";
		hash [Texts.submit] = "Submit";
		hash [Texts.forfeit]= "Forfeit";
		hash [Texts.remindMeLater] = "Remind Me Later";
		hash [Texts.contact_name] = "Name:";
		hash [Texts.contact_email] = "Email:";
		hash [Texts.contactFormSubmitMessage] ="Your prize will be shipped to your address as soon as possible";
		hash [Texts.forfeitWarningMessage] = "You will forfeit your prize.\nAre you sure?";

		hash [Texts.btn_buyTicket]= "Buy Ticket";
		hash [Texts.tournamentWinner]= "TOURNAMENT WINNER";
		hash [Texts.shareForBonus] ="Share your victory on facebook to get extra bonus coins";

		hash [Texts.freeCoins] = "Free Coins";

		hash [Texts.collectFreeCoins] = "Collect\nFree Coins";

		hash [Texts.closeTournament]= "Exit Tournament";
		hash [Texts.quitGame] ="Quit Game";
		hash [Texts.sidebtn_joinvip]= "Join VIP Club";
		hash [Texts.sidebtn_extendvip]= "Extend VIP Membership";

		hash [Texts.free] = "FREE";
		hash [Texts.selectYourBoard] = "Select Your Board";
		// Contains markup tags for colour, italic and bold. A display that does not interpret
		// these tags shows them as literal characters. Removing a closing tag leaves the
		// formatting open to the end of the string.
		hash [Texts.youCanChangeYourBoard] = "You can change your board anytime in <color=yellow><i><b> Settings > Board </b></i></color> section";
		hash [Texts.logout] = "Log Out";
		// Unlike the named brace tokens elsewhere, {0} and {1} are numbered composite format
		// items. string.Format fills them in argument order, so passing 3 and "Days" produces "3
		// Days left".
		hash [Texts.timesLeft] ="{0} {1} left";
		// Used in place of the numbered form when there is no whole day to show. It has no
		// placeholders.
		hash [Texts.timesLeftLessThan] ="Less than a day left";

		hash[Texts.currentSeason] = "Current Season";
		hash[Texts.previousSeason] = "Previous Season";
		hash[Texts.seasonMilestones] ="Season Milestones";
		hash[Texts.currentMilestone] ="Current Milestone";
		hash[Texts.matchToGo] = "Match to go";
		hash[Texts.milestoneMatch] ="Match";
		hash[Texts.milestoneReward] = "Reward";
		hash[Texts.myRank] = "My Rank";
		hash[Texts.rankReward] = "Rank Reward";
		hash[Texts.friends] = "Friends";
		hash[Texts.world] = "World";
		hash[Texts.rating] = "Rating";
		hash[Texts.seasonRewards] = "Season Rewards";
		hash[Texts.ranking] ="Ranking";
		hash[Texts.prize] = "Prize";
		hash[Texts.rank] = "Rank";

		// Combines two numbered format items, a line break and size tags. Formatted with 5 and 12,
		// the first line reads "Current Season" and the second shows 5 with a smaller DAYS label,
		// then 12 with a smaller HOURS label.
		hash[Texts.currentSeasonRemaining] ="Current Season\n{0} <size=20>DAYS </size> {1} <size=20>HOURS</size>";

		hash [Texts.leaderboard_tutorial1] = "You can access Leaderboard Page from here";
		hash [Texts.leaderboard_tutorial2] = "Here is you can see your current Position And your prize of ranking reward if you ranked higher in the World Leaderboard";
		// The colour tags wrap whole words along with their trailing punctuation, so the commas
		// and full stops are coloured too.
		hash [Texts.leaderboard_tutorial3] = "Now You can See your position in leaderboard among your <color=yellow>friends,</color> your <color=yellow>country</color> and the <color=yellow>world.</color> Also Players now are ranked by their mastery at backgammon which is called <color=yellow>rating</color>";
		hash [Texts.leaderboard_tutorial4] = "Here is the <color=yellow>Leaderboard.</color> You can see the top players and your current position";
		hash [Texts.leaderboard_tutorial6] = "Leaderboard Rewards are calculated and distributed every week periods which is called <color=yellow>SEASON.</color> Every season various amount of rewards are waiting for you depending on your <color=yellow>WORLD RANK</color>";
		hash [Texts.leaderboard_tutorial7] = "If you can't make it to top at the end the season don't worry. There is guaranteed rewards for everybody called <color=yellow>SEASON MILESTONES.</color> Depending on how many games you played you will receive rewards at the end of every season.";

		hash [Texts.collectYourBonus] = "Collect Your Bonus";
		hash [Texts.spinBonus] = "Spin Bonus";
		hash [Texts.daysInARow] = "Days In A Row";
		hash [Texts.friendsBonus] = "Friends Bonus";
		// The line break splits the label over two lines, like collectFreeCoins above.
		hash [Texts.totalBonus] = "Total\nBonus";
		hash [Texts.friendsMultiple] = "Friends";
		hash [Texts.collect] = "Collect";
		hash [Texts.shareWithYourFriends] = "Share On Facebook";
		hash [Texts.inviteButton] = "Invite";
		hash [Texts.today] = "Today";

		hash [Texts.reward] = "Reward";
		hash [Texts.milestoneCompleted] = "Milestone Completed";
		hash [Texts.worldLeaderboardReward] = "World Leaderboard Reward";

		// A room title kept next to comingSoon. The two are separate keys and are combined only by
		// whatever displays them.
		hash [Texts.roomTitle_hyperGammon] ="HYPER-GAMMON";
		hash [Texts.comingSoon] ="Coming Soon";

		hash[Texts.rookie]="Rookie";
		hash [Texts.xpPoints]="XP Points";
		hash [Texts.ratingWon] = "Rating Won";
		hash [Texts.ratingLost] ="Rating Lost";
		hash [Texts.date_time] ="Date & Time";

		hash [Texts.score]="Score";

		hash [Texts.ratingLegends] = "Rating Legend";

		hash [Texts.earnFreeCoins] = "Earn Free Coins";

		hash [Texts.movedUp]="Moved Up";
		hash [Texts.movedDown] = "Moved Down";
		hash [Texts.dailyLoginBonus]= "DAILY LOGIN BONUS";

		hash [Texts.noAvailableVideo] = "NO AVAILABLE VIDEOS";
		hash [Texts.watchVideo] ="WATCH VIDEO";

		// Plurals are handled in two ways. Month and months are separate keys, while the day key
		// uses a {s} token inside one string.
		hash [Texts.days] ="Days";
		hash [Texts.completed] = "Completed";
		hash [Texts.remainingTime] = "Remaining Time";
		hash [Texts.mostPopular] = "Most Popular";
		hash [Texts.more] = "More";
		hash [Texts.bestValue] = "Best Value";
		hash [Texts.notEnoughPlayForLeaderboard] = "You need to play at least one match this week to see the leaderboard";
		hash [Texts.tournamentsWon] = "Tournaments Won";

		hash [Texts.use] = "Use";
		hash [Texts.store] = "Store";

		hash [Texts.send] = "Send";
		hash [Texts.chat] = "Chat";
		hash [Texts.gifts] = "Gifts";
		hash [Texts.emojis] = "Emojis";
		hash [Texts.pharses] = "Phrases";
		hash [Texts.enterMessage] = "Enter message...";
		hash [Texts.exit] = "Exit";
		hash [Texts.newRank] = "New Rank";

		// Status labels for a single tournament table. The tournamentTier entries below use
		// uppercase texts for the tier view.
		hash[Texts.tournamentTable_opponentWaiting]="Waiting Opponent";
		hash[Texts.tournamentTable_matchCompleted]="Match Completed";
		hash[Texts.tournamentTable_playing]="Playing...";
		hash[Texts.tournamentTable_playersWaiting]="Waiting Players";

		hash [Texts.tournamentTier_passed] = "PASSED";
		hash [Texts.tournamentTier_eliminated] = "ELIMINATED";
		hash [Texts.tournamentTier_waitingOpponent] = "WAITING FOR OPPONENT";
		hash [Texts.tournamentTier_totalPlayers] ="TOTAL PLAYERS";

		// Holds the same text as the free key but under its own key, so item prices and other uses
		// can be worded differently later.
		hash [Texts.freeItem] ="FREE";
	}
}
