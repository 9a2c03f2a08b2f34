/// <summary>
/// Fills the inherited hash table with Turkish display text, one entry per Texts key, all inside
/// the constructor so the table is complete as soon as the object exists. The strings are stored as
/// written: placeholders such as {x}, {0} and {1}, embedded \n breaks and Unity rich-text tags stay
/// in the text for whatever code reads the table to handle. Two entries also read
/// GameManager.Instance.appName, so construction depends on that singleton already being set up.
/// </summary>
public class Lang_tr : Lang
{
	public Lang_tr ()
	{
		// A new Hashtable replaces whatever hash held before, and it has to exist before the first
		// indexer assignment below, which would otherwise throw on a null reference. Hashtable's
		// indexer setter overwrites an existing key instead of throwing, so a key assigned twice
		// keeps the later value.
		hash = new System.Collections.Hashtable ();

		
		// Room titles. Each room has its own key even where its title matches another string, so
		// the text on one screen can change without touching the rest.
		hash[Texts.roomTitle_beginner]="GENEL SALON"	;
		hash[Texts.roomTitle_gold]="USTALAR"	;
		hash[Texts.roomTitle_highRoller]="YÜKSEK PUAN"	;
		hash[Texts.roomTitle_vip]="VIP"	;
		hash[Texts.roomTitle_tournaments]="TURNUVALAR"	;
		// Headings like this one are stored already upper-cased, including the Turkish dotted
		// capital İ, so no case conversion is needed to show them as written.
		hash[Texts.welcomeMessage]="PASHA TAVLA'YA HOŞGELDİNİZ"	;
		hash[Texts.connectToFacebook]="FACEBOOK İLE BAĞLAN"	;
		hash[Texts.total]="Toplam"	;
		hash[Texts.onlines]="Online"	;
		// The \n splits the label across two lines wherever the displaying text component honors
		// newlines.
		hash[Texts.inviteFriends]="Davet\nGönder"	;
		hash[Texts.inviteFriends_menubtn]="Arkadaşlarını Davet Et"	;
		hash[Texts.youDontHaveCoins]="Yeterli puanınız yok!"	;
		hash[Texts.newGame]="YENİ OYUN"	;
		hash[Texts.connectionLost]="Bağlantınız koptu!"	;
		hash[Texts.youHaveExceededIdleTime]="Uzun süre bir işlem yapmadınız"	;
		hash[Texts.pleaseCheckYourConnection]="Lütfen bağlantınızı kontrol ediniz"	;
		hash[Texts.youHaveVeenBanned]="Sistemden banlandınız"	;
		hash[Texts.dueToUnknownReason]="Sebebi bilinmiyor"	;
		// The \n separates the refusal from its explanation, giving two lines.
		hash[Texts.youAreNotVip]="Vip üye değilsiniz!\nSadece Vip üyeler bu salona girebilir..."	;
		hash[Texts.game]="OYUN"	;
		// This is a fragment that begins with a space, so it reads correctly only when joined
		// after preceding text.
		hash[Texts.wantsToJoinYourGame]=" sizinle oynamak istiyor"	;
		hash[Texts.gameOwnerCanceled]="Oyun sahibi teklfinizi reddetti!"	;
		hash[Texts.opponentResigned]="Rakibiniz pes etti!"	;
		hash[Texts.opponentWantingToResign]="Rakibiniz pes etmek istiyor"	;
		hash[Texts.resign]="PES"	;
		hash[Texts.singleGame]="Tek oyun"	;
		hash[Texts.gammonX2]="Gammon (x2)"	;
		hash[Texts.backgammonX3]="Backgammon (x3)"	;
		hash[Texts.entireMatch]="Tüm Maç"	;
		hash[Texts.thankYouVeryMuch]="Ödemeniz için teşekkürler!\nBol Şanslar!"	;
		// This is another fragment with a leading space, meant to follow preceding text, and its
		// \n pushes the good-luck wish onto a second line.
		hash[Texts.bonusAdded]=" bonus puan eklendi\nBol Şanslar!"	;
		hash[Texts.error]="HATA"	;
		hash[Texts.youCantWatch]="Bu oyunu izleyemezsiniz!"	;
		hash[Texts.youDontHaveCoinsToJoin]="Bu oyuna katılabilmek için yeterli puanınız yok!"	;
		hash[Texts.youHaveAnActiveRequest]="Zaten aktif bir talebiniz var!"	;
		hash[Texts.waitinOpponentResponse]="Rakibinizin cevabı bekleniyor...!"	;
		hash[Texts.player]="Oyuncu"	;
		// The singular and plural keys share one value because Turkish nouns stay singular after a
		// number; month and months below follow the same rule.
		hash[Texts.players]="Oyuncu"	;
		hash[Texts.matchTo]="Maç Sayısı"	;
		hash[Texts.bet]="Bahis"	;
		hash[Texts.betLimit]="Bahis limiti"	;
		hash[Texts.close]="Kapat"	;
		hash[Texts.play]="Oyna"	;
		hash[Texts.vipOptions]="VIP Üye Seçenekleri"	;
		hash[Texts.createNewGame]="YENİ OYUN AÇ"	;
		hash[Texts.privateGame]="Özel oyun"	;
		hash[Texts.noSpectator]="İzleyicisiz"	;
		hash[Texts.newBrGame]="YENİ\nOYUN"	;
		hash[Texts.limit]="Limit"	;
		hash[Texts.pleaseWaitYourTurn]="Lütfen sıranızı bekleyiniz!"	;
		hash[Texts.youLost]="KAYBETTİNİZ"	;
		// The braces hold a letter rather than an index, so String.Format would throw a
		// FormatException on this text. The token has to be replaced by plain string substitution
		// instead; for example, swapping {x} for 250 gives "250 puan kaybettiniz!".
		hash[Texts.youLostXCoins]="{x} puan kaybettiniz!"	;
		hash[Texts.youWin]="KAZANDINIZ"	;
		hash[Texts.youWinXCoins]="Tebrikler {x} puan kazandınız!"	;
		// The rematch key shows the same words as newGame but is a separate key.
		hash[Texts.rematch]="YENİ OYUN"	;
		// Three waiting messages under different keys differ only in punctuation, and each screen
		// reads its own key.
		hash[Texts.waitinOpponet]="Rakibinizin cevabı bekleniyor!"	;
		hash[Texts.doubleMessage]="KATLA"	;
		hash[Texts.chatDisabled]="Sohbet kapalı"	;
		hash[Texts.vip]="VIP"	;
		hash[Texts.youAreNotVipForMessage]="Vip üye değilsiniz!\nSadece Vip üyeler mesaj yazabilir.."	;
		hash[Texts.opponentOffersNewGame]="Rakibiniz tekrar oynamak istiyor?"	;
		hash[Texts.doYouWantDouble]="Katlamak istediğinizi eminmisiniz?"	;
		hash[Texts.invite]="Davet"	;
		hash[Texts.nolimit]="Limit Yok"	;
		hash[Texts.buyCoins]="Çip Al"	;
		hash[Texts.match]="MAÇ"	;
		hash[Texts.becomeVip]="VIP ÜYE OL"	;
		hash[Texts.buyNow]="SATIN AL"	;
		hash[Texts.specialOffer]="Özel Teklif"	;			
		hash[Texts.amount]="Miktar"	;			
		hash[Texts.freeBonus]="Bonus"	;			
		hash[Texts.vipBonus]="VIP Bonus"	;			
		hash[Texts.price]="Fiyat"	;			
		hash[Texts.settings]="HESABIM"	;			
		hash[Texts.myAccount]="Hesabım"	;			
		hash[Texts.games]="Oyunlar"	;			
		hash[Texts.diceStats]="Zar İstatistikleri"	;			
		hash[Texts.boardSettings]="Tavla Ayarları"	;			
		hash[Texts.playerSince]="Üyelik Tarihi"	;			
		hash[Texts.coins]="Çip"	;			
		hash[Texts.totalGames]="Toplam Oyun"	;			
		hash[Texts.wins]="Kazanılan"	;			
		hash[Texts.losses]="Kaybedilen"	;			
		hash[Texts.winsRate]="Kazanma Oranı"	;			
		hash[Texts.noInternetConnection]="İnternet bağlantınız mevcut değil"	;			
		hash[Texts.noServerConnection]="Sunucu bağlantısı kurulamadı"	;			
		hash[Texts.quitRequest]="Oyundan çıkmak istiyor musunuz?"	;			
		hash[Texts.feedback]="DESTEK"	;			
		hash[Texts.name]="İsim"	;			
		hash[Texts.email]="E-Posta"	;			
		hash[Texts.subject]="Konu"	;			
		hash[Texts.message]="Mesaj"	;			
		hash[Texts.yourMessageSended]="Mesajınız için teşekkür ederiz."	;			
		hash[Texts.feedbackFailed]="Lütfen tüm alanları ekiksiz doldurun."	;			
		hash[Texts.loading]="YÜKLENİYOR"	;			
		hash[Texts.leaderboard]="LİDER TABLOSU"	;			
		// INVITE_FRIENDS is a different key from inviteFriends above, so both entries coexist with
		// different text.
		hash[Texts.INVITE_FRIENDS] = "ARKADAŞ DAVETİ";
		// This entry uses the same {x} token as the win and loss messages, here standing for a
		// chip amount.
		hash[Texts.invite_bonus_message]= "Davetinizi kabul eden her arkadaşınız için {x} çip kazanın!"	;			
		hash[Texts.search_friends]="Search Friends"	;			
		hash[Texts.send_invite]="Davet Gönder"	;			
		hash[Texts.deselect_all]="Hiçbirini seçme"	;			
		hash[Texts.select_all]="Tümünü seç"	;			
		hash[Texts.vip_club]="VIP KLÜP"	;			
		hash[Texts.loginAsGuest]="Konuk Olarak Giriş"	;			
		hash[Texts.paymentSuccessfull]="Ödemeniz alınmıştır. Teşekkür ederiz."	;			
		hash[Texts.paymentInvalid]="Ödeme hatası"	;			
		hash[Texts.newVersionAvailable]="Daha yeni bir sürüm var"	;			
		// These are the button labels for the prompt whose text is newVersionAvailable above.
		hash[Texts.update]="Güncelle"	;			
		hash[Texts.later]="Daha Sonra"	;			
		hash[Texts.tournament]="Turnuva"	;			
		hash[Texts.tournament_Players]="Katılım"	;			
		hash[Texts.tournament_Length]="Maçlar"	;			
		hash[Texts.tournament_EntryFee]="Giriş"	;			
		hash[Texts.tournament_prize]="Ödül"	;			
		hash[Texts.tournament_register]="Katıl"	;			
		hash[Texts.tournament_unregister]="Ayrıl"	;			
		hash[Texts.youRegisteredATournament]="Bir turnuvaya kayıtlı olduğunuzdan yeni bir oyun oynayamazsınız!"	;			
		hash[Texts.exitTournamentSure]="Katıldığınız turnuvadan ayrılmak istediğinize emin misiniz?"	;			
		hash[Texts.youNeedToLoginForTournament]="Turnuvaya katılabilmek için facebook hesabınız ile giriş yapmanız gerekir"	;			
		hash[Texts.selectCountry]="Ülkenizi Seçin"	;			
		hash[Texts.change]="Değiştir"	;			
		hash[Texts.youHaveNoInvitableFriends]="Davet edebileceğiniz arkadaşınız bulunamadı"	;			
		hash[Texts.congratulationsYouWon]="Tebrikler kazandınız"	;			
		hash[Texts.sorryYouLost]="Üzgünüz kaybettiniz"	;			
		hash[Texts.forr]="sadece"	;			
		hash[Texts.vipClubAdvantages]="VIP Klüp Üyelik Avantajları"	;			
		hash[Texts.vipclubDetail1]="VIP oda ve turnuvalara giriş"	;			
		hash[Texts.vipclubDetail2]="Tüm odalara erişim önceliği"	;			
		hash[Texts.vipclubDetail3]="Vip emoticon'lar"	;			
		// The % here is a plain character; only braces would matter if the text were passed to
		// String.Format.
		hash[Texts.vipclubDetail4]="Tüm satın almalarda %10 indirim"	;			
		hash[Texts.vipclubDetail5]="Turnuvalar için erken kayıt"	;			
		hash[Texts.vipclubDetail6]="Chat"	;			
		hash[Texts.month]="Ay"	;			
		hash[Texts.months]="Ay"	;			
		hash[Texts.startdate]="Başlangıç"	;			
		hash[Texts.day]="gün"	;			
		hash[Texts.tournamentStarted]="Turnuva başladı"	;			
		hash[Texts.tournamentFinished]="Turnuva bitti"	;			
		// The {x} token precedes a period, so a round number of 2 reads "2. Tur", the Turkish
		// ordinal style.
		hash[Texts.roundx]="{x}. Tur"	;			
		hash[Texts.table]="Masa"	;			
		hash[Texts.final]="FİNAL"	;			
		hash[Texts.semifinal]="Yarı Final"	;			
		hash[Texts.cannotExitTournament]="Aktif bir turnuvadan çıkış yapamazsınız"	;			
		hash[Texts.dailyAlarmMessage]="Günlük bedava çiplerini almak için hemen tıkla"	;			
		hash[Texts.youNeedToLoginWithFacebook]="Bu özelliği kullanabilmek için facebook hesabınız ile giriş yapmanız gerekir"	;			
		hash[Texts.youAreAlreadyVip]="Zaten devam eden bir Vip üyeliğiniz var"	;			
		hash[Texts.vipExpireDate]="Bitiş Tarihi"	;			
		hash[Texts.status]="Durum"	;			
		hash[Texts.enterTournamentPassword]="Lütfen katılmak istediğiniz turnuvanın şifresini girin"	;			
		hash[Texts.tournamentPasswordIsWrong]="Yanlış bir şifre girdiniz"	;			
		hash[Texts.waitinOpponentResponseForResign]="Rakibinizin cevabı bekleniyor"	;			
		hash[Texts.editProfile]="Profil Düzenle"	;			
		hash[Texts.male]="Erkek"	;			
		hash[Texts.female]="Kadın"	;			
		hash[Texts.birthday]="Doğum Tarihi"	;			
		hash[Texts.firstName]="İsim"	;			
		hash[Texts.lastName]="Soyad"	;			
		hash[Texts.dayMonthYear]="gün/ay/yıl"	;			
		hash[Texts.gender]="Cinsiyet"	;			
		hash[Texts.picture]="Fotoğraf"	;			
		hash[Texts.done]="Tamam"	;			
		hash[Texts.registrationWillActivate30Minutes]="Kayıtlar son !!dk. kala aktif edilecektir"	;			
		// The keys named top10, dailyTop10 and weeklyTop10 hold the period names for all time,
		// today and this week rather than any count.
		hash[Texts.top10]="Tüm Zamanlar"	;			
		hash[Texts.dailyTop10]="Bugün"	;			
		hash[Texts.weeklyTop10]="Bu Hafta"	;			
		hash[Texts.connect]="Bağlan"	;			
		hash[Texts.areYouSureToExitTournament]="Turnuvadan ayrılmak istediğinize emin misiniz?"	;			
		hash[Texts.registeredTournamentWillBegin]="Turnuvanız yaklaşık bir dakika içinde başlayacaktır"	;			
		hash[Texts.search]="Ara"	;			
		hash[Texts.youHaveJustWon]="Kazandığınız ödül:"	;			
		hash[Texts.share]="Paylaş"	;			
		hash[Texts.claim]="Ödülü Al"	;			
		hash[Texts.touchToSpin]="ÇEVİR"	;			
		hash[Texts.playersWaitingOnQueue]="{x} Oyuncu sırada bekliyor"	;
		// These are two alternative texts under separate numbered keys; nothing here selects
		// between them.
		hash[Texts.dailyMessages1] = "Tavlada dünyanın her yerinden oyuncularla kapışmaya hazır mısın?";	
		hash[Texts.dailyMessages2] = "Tavladaki yeteneklerini döktürmeye hazır mısın? Hemen oyna.";
		hash[Texts.rateUsTitle] = "Rate us";
		// This string is built by concatenation when the constructor runs, so the app name is
		// fixed into it at that moment. A later change to appName is not reflected, and a null
		// GameManager.Instance would make construction throw.
		hash[Texts.rateUsMessageAndroid]=("You have been playing "+GameManager.Instance.appName+" for a while.\nDo you want to rate us on Google Play?");
		// This uses the same construction as the Android text and differs only in the store it
		// names.
		hash[Texts.rateUsMessageIos]=("You have been playing "+GameManager.Instance.appName+" for a while.\nDo you want to rate us in the App Store?");
		hash[Texts.rateBtnRate]="Sure";
		hash[Texts.rateBtnLater]="Ask me later"; 
		hash[Texts.rateBtnCancel]="No, thanks";
		
		// Tutorial steps use numbered keys, one per step, each with its own text; the next and
		// skip button labels follow.
		hash[Texts.tutorial_1] = "Oyunlara buradan girebilirsiniz";
		hash[Texts.tutorial_2] = "Turnuvalara buradan girebilirsiniz";
		hash[Texts.tutorial_3] = "Ayarlar ve istatistikler bölümüne buradan ulaşabilirsiniz";
		hash[Texts.tutorial_4] = "Şimdi bu alana basarak ana salona girebilirsin";
		hash[Texts.tutorial_5] = "Yeni oyun açabilirsin";
		hash[Texts.tutorial_6] = "Ya da açılan oyunlara katılabilirsin";
		hash[Texts.tutorialBtn_next] = "Sonraki";
		// The skip button shows the same word as the close key.
		hash[Texts.tutorialBtn_skip] = "Kapat";
		hash[Texts.rollDice]="Zar At";

		// The contact form field labels include their trailing colon in the stored text.
		hash[Texts.informationRequired]="İLETİŞİM BİLGİLERİ";
		hash[Texts.contactFormMessage]="Lütfen ödülünüzün teslim edilmesini istediğiniz adresi eksiksiz olarak girin";
		hash[Texts.address]="Adres:";
		hash[Texts.city]="Şehir:";
		hash[Texts.country]="Ülke:";
		hash[Texts.telephone]="Telefon:";
		hash[Texts.submit]="Gönder";
		hash[Texts.forfeit]="Vazgeç";
		hash[Texts.remindMeLater]="Daha Sonra";
		hash[Texts.contact_name]="İsim:";
		hash[Texts.contact_email]="E-Posta:";
		hash[Texts.contactFormSubmitMessage]="Ödülünüz en kısa sürede adresinize sevk edilecektir";
		// The \n puts the confirmation question on its own line.
		hash[Texts.forfeitWarningMessage]="Ödülünüzü almaktan vazgeçeceksiniz.\nEmin misiniz?";
		
		hash[Texts.btn_buyTicket]="Bilet Al";
		hash[Texts.tournamentWinner]="TURNUVA ŞAMPİYONU";
		hash[Texts.shareForBonus]="Başarınızı Facebook'da paylaşarak daha fazla bonus çip kazanabilirsiniz";
		hash[Texts.freeCoins]="Bonus Çipler";
		// This is a two-line label for the bonus-collect button.
		hash[Texts.collectFreeCoins]="Bonus Çipleri\nTopla";
		hash[Texts.closeTournament]="Turnuvadan Çık";
		hash[Texts.quitGame]="Oyundan Çık";
		hash[Texts.sidebtn_joinvip]="VIP Klüp";
		hash[Texts.sidebtn_extendvip]="VIP Üyeliğini Uzat";
		
		hash[Texts.free]="BEDAVA";
		hash[Texts.selectYourBoard]="Tavlanızı Seçin";
		// The <color>, <i> and <b> tags take effect only in a text component with rich text
		// enabled; elsewhere they show as literal characters.
		hash[Texts.youCanChangeYourBoard]="Tavlanızı istediğiniz zaman <color=yellow><i><b> Ayarlar > Tavla Ayarları </b></i></color> bölümünden değiştirebilirsiniz";
		hash[Texts.logout]="Oturumu Kapat";
		// Unlike the {x} entries, this uses indexed placeholders, so String.Format(text, 3, "gün")
		// gives "3 gün kaldı".
		hash[Texts.timesLeft]="{0} {1} kaldı";
		hash[Texts.timesLeftLessThan]="Bir günden az kaldı";
		hash[Texts.currentSeason]="Mevcut Sezon";
		hash[Texts.previousSeason]="Önceki Sezon";
		hash[Texts.seasonMilestones]="Sezon Hedefleri";
		hash[Texts.currentMilestone]="Mevcut Hedef";
		// The matchToGo entry holds only the words, with no number slot, so any count must be
		// shown beside it.
		hash[Texts.matchToGo]="Maç Kaldı";
		hash[Texts.milestoneMatch]="Maç";
		hash[Texts.milestoneReward]="Ödül";
		hash[Texts.myRank]="Sıra";
		hash[Texts.rankReward]="Ödül";
		hash[Texts.friends]="Arkadaşlar";
		hash[Texts.world]="Dünya";
		hash[Texts.rating]="Rating";
		hash[Texts.seasonRewards]="Sezon Ödülleri";
		
		hash[Texts.ranking]="Sıralama";
		hash[Texts.prize]="Ödül";
		hash[Texts.rank]="Sıra";
		// This combines indexed placeholders with <size=20> rich-text tags. Formatting with 2 and
		// 5 yields two lines, "Mevcut Sezon" and then "2 GÜN 5 SAAT", with the unit words drawn
		// smaller.
		hash[Texts.currentSeasonRemaining]="Mevcut Sezon\n{0} <size=20>GÜN </size> {1} <size=20>SAAT</size>";
		
		hash[Texts.leaderboard_tutorial1]="Lider Tablosu sayfamıza buradan ulaşabilirsiniz";
		hash[Texts.leaderboard_tutorial2]="Burada şu anki sıralamadaki yerinizi ve Dünya sıralamasındaki dereceniz karşılığnda kazanacağınız ödülü görebilirsiniz";
		// These long tutorial paragraphs mix plain text with yellow color tags around the
		// highlighted terms.
		hash[Texts.leaderboard_tutorial3]="Artık lider tablosunda <color=yellow>arkadaşlar,</color> <color=yellow>ülke</color> ve <color=yellow>Dünya</color> kategorilerindeki yerinizi görebilirsiniz. Ayrıca oyuncuların tavladaki rating seviyelerine göre sıralandıkları lider tablosunuda <color=yellow>RATING</color> bölümünden görebilirsiniz";
		hash[Texts.leaderboard_tutorial4]="İşte <color=yellow>Lider Tablosu.</color> Buradan en başarılı oyuncuları ve sıralamdaki yerini görebilirsin";
		hash[Texts.leaderboard_tutorial6]="Lider tablosu ödülleri <color=yellow>SEZON</color> denilen haftalık dönemler halinde hesaplanır ve dağıtılır";
		hash[Texts.leaderboard_tutorial7]="Sezon sonu geldiğinde dereceye giremezseniz üzülmeyin. <color=yellow>SEZON HEDEFLERİ</color> ile herkese garanti bir ödül var. Oynadığınız oyun sayısına göre her sezon sonu belli bir ödül alacaksınız";
		
		// These are the daily bonus screen texts; totalBonus breaks across two lines with \n.
		hash[Texts.collectYourBonus]="Ödülleri Topla";
		hash[Texts.spinBonus]="Bugünün Ödülü";
		hash[Texts.daysInARow]="Arka Arkaya Oynanan Gün";
		hash[Texts.friendsBonus]="Arkadaş Ödülü";
		hash[Texts.totalBonus]="Toplam\nÖdül";
		hash[Texts.friendsMultiple]="Arkadaş";
		hash[Texts.collect]="Ödülü Al";
		hash[Texts.shareWithYourFriends]="Facebook'ta paylaş";
		hash[Texts.inviteButton]="Davet Et";
		hash[Texts.today]="Bugün";
		hash[Texts.reward]="Kazanılan Ödül";
		hash[Texts.milestoneCompleted]="Hedef Tamamlandı";
		hash[Texts.worldLeaderboardReward]="Dünya Sıralaması Ödülü";
		
		hash[Texts.roomTitle_hyperGammon]="HYPER TAVLA";
		hash[Texts.comingSoon]="Çok Yakında";
		hash[Texts.rookie]="Acemi";
		hash[Texts.xpPoints]="XP Puanı";
		hash[Texts.ratingWon]="Rating'in arttı";
		hash[Texts.ratingLost]="Rating'in azaldı";
		hash[Texts.date_time]="Tarih & Saat";
		hash[Texts.score]="Skor";
		hash[Texts.ratingLegends]="Rating Tablosu";
		hash[Texts.earnFreeCoins]="Bedava Çip Kazan";
		hash[Texts.movedUp]="Yükseldin";
		hash[Texts.movedDown]="Düştün";
		hash[Texts.dailyLoginBonus]="GÜNLÜK GİRİŞ ÖDÜLÜ";
		hash[Texts.noAvailableVideo]="İZLENECEK VİDEO YOK";
		hash[Texts.watchVideo]="VİDEO İZLE";
		hash[Texts.days]="Gün";
		hash[Texts.completed]="Tamamlandı";
		hash[Texts.remainingTime]="Kalan Süre";
		hash[Texts.mostPopular]="En Popüler";
		hash[Texts.more]="Fazla";
		hash[Texts.bestValue]="En iyi Fiyat";
		hash[Texts.notEnoughPlayForLeaderboard]="Liderlik tablosunu görmek için bu hafta en az bir maç oynamanız gerekiyor";
		hash[Texts.tournamentsWon]="Kazandığı Turnuvalar";
		hash[Texts.use]="Kullan";
		hash[Texts.store]="Mağaza";
		hash[Texts.send]="Gönder";
		
		hash[Texts.chat]="Sohbet";
		hash[Texts.gifts]="Hediye";
		hash[Texts.emojis]="Emoji";
		hash[Texts.pharses]="Cümleler";
		hash[Texts.enterMessage]="Mesaj yaz...";
		hash[Texts.exit]="Çıkış";
		hash[Texts.newRank]="Yeni Sıran";
		
		// Tournament table status texts, one key per state.
		hash[Texts.tournamentTable_opponentWaiting]="Rakip Bekleniyor";
		hash[Texts.tournamentTable_matchCompleted]="Maç Tamamlandı";
		hash[Texts.tournamentTable_playing]="Oynanıyor...";
		hash[Texts.tournamentTable_playersWaiting]="Oyuncular Bekleniyor";
		
		// The tier status texts are stored fully upper-cased, unlike the mixed-case table statuses
		// above.
		hash[Texts.tournamentTier_passed]="GEÇİLDİ";
		hash[Texts.tournamentTier_eliminated]="ELENDİNİZ";
		hash[Texts.tournamentTier_waitingOpponent]="RAKİP BEKLENİYOR";
		hash[Texts.tournamentTier_totalPlayers]="TOPLAM OYUNCU";
		
		hash[Texts.freeItem]="ÜCRETSİZ";
	}
}
