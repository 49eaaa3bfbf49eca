/*
 * Holds the game's fixed display text for five languages, together with the enum that names each
 * text entry. txtRes is a two-dimensional table. Its row selects a language: Korean, English,
 * Japanese, Simplified Chinese and Traditional Chinese, as each row's own CUR_LANG entry shows.
 * Its column is the numeric value of a Type member, so Type and every row must list their entries
 * in the same order. strRulerName and txtTactics use the same five-row language order, with ruler
 * and tactic positions as their columns. Every table is a public static field, built once by the
 * type's static initializer and shared by all callers.
 */
using UnityEngine;

/// <summary>
/// Has no instance state: the tables are static fields and Type is nested, so callers write
/// defText.Type.QUIT or defText.txtRes[row, col] without ever creating a defText object.
/// </summary>
public class defText
{
    /// <summary>
    /// Each member's int value is a txtRes column index, and the index is the same in every
    /// language row. For example, (int)Type.GOLD is 45, and txtRes[1, 45] is the English "Gold".
    /// Inserting, removing or reordering a member shifts every later index by one. So every txtRes
    /// row needs its matching string at the same position, or later lookups return neighbouring
    /// text.
    /// </summary>
    public
    enum Type
    {
        /// <summary>
        /// NONE is set to -1, so counting restarts at 0 for GAMENAME. NONE has no column of its
        /// own: reading txtRes[row, (int)Type.NONE] throws IndexOutOfRangeException, so it can only
        /// serve as a marker and never as a lookup key.
        /// </summary>
        NONE    = -1,

        /// <summary>
        /// Column 0. Every row holds the game title, with no placeholder.
        /// </summary>
        GAMENAME,
        /// <summary>
        /// Column 1. Each row holds the title followed by the untranslated word "description".
        /// </summary>
        FB_FEED,
        /// <summary>
        /// Column 2, the quit question. Worked lookup: txtRes[1, 2] yields "Do you want to quit?"
        /// and txtRes[0, 2] yields the Korean version.
        /// </summary>
        QUIT,
        CONNECT_FAILED,             //서버 연결에 실패하였습니다.
        DISCONNECTED,               //서버와의 연결이 끊어졌습니다.

        /// <summary>
        /// Column 5. Holds three placeholders, {0} to {2}, on one line. String.Format throws
        /// FormatException if it receives fewer than three arguments for this template.
        /// </summary>
        BASE_ABILITY,
        /// <summary>
        /// Column 6. Same stats as BASE_ABILITY, but one per line, plus a fourth placeholder {3}
        /// for power, so four arguments are required.
        /// </summary>
        BASE_ABILITY2,
        /// <summary>
        /// Column 7. A label followed by a single {0} for the amount; NEED_FAME at column 8 has the
        /// same shape.
        /// </summary>
        NEED_GOLD,
        NEED_FAME,
        /// <summary>
        /// Column 9. Both this entry and FUSION_CARDCOUNT (column 10) read "Available Card: {0}" in
        /// the English row, so only the column chosen tells them apart there.
        /// </summary>
        UPGRADE_CARDCOUNT,
        FUSION_CARDCOUNT,
        /// <summary>
        /// Column 11. A refusal message with no placeholder. DISABLE_UPGRADE_TR follows at column
        /// 12.
        /// </summary>
        DISABLE_UPGRADE_GM,
        DISABLE_UPGRADE_TR,
        /// <summary>
        /// Column 13. The price goes into {0}. CONFIRM_SELLING at column 14 takes no argument.
        /// </summary>
        SALE_AMOUNT,
        CONFIRM_SELLING,
        /// <summary>
        /// Column 15. The percent sign is already part of the text, so the caller passes only the
        /// number. In the Korean row, 42 renders as 진급경험치(42%).
        /// </summary>
        LVUP_EXP,
        MAX_UPGRADE,
        /// <summary>
        /// Column 17, the duplicate-deployment refusal. MAX_DEPLOY at column 18 states a limit of 6
        /// in every row, and DEPLOY_INFO at column 19 holds two help lines.
        /// </summary>
        ALREADY_DEPLOY,
        MAX_DEPLOY,
        DEPLOY_INFO,
        /// <summary>
        /// Columns 20 to 22 hold the three "nothing available" messages. The Korean and Japanese
        /// rows insert extra line breaks so the text fits a narrow box.
        /// </summary>
        NO_TRAININGCARD,
        NO_MATERIALCARD_SG,
        NO_MATERIALCARD,
        /// <summary>
        /// Column 23. The cancel warning spans several lines. TRAINING_NOWFINISH at 24 and
        /// TRAINING_BUY at 25 are plain questions without placeholders.
        /// </summary>
        TRAINING_CANCEL,
        TRAINING_NOWFINISH,
        TRAINING_BUY,
        /// <summary>
        /// Column 26. Holds three dash-led help lines separated by \n; no argument is needed.
        /// </summary>
        TRAINING_INFO,
        /// <summary>
        /// Column 27. The English row holds "---", while the other rows hold their own word for
        /// none.
        /// </summary>
        NO_REWARD,
        WIN_REWARD,
        CONFIRM_BUY,
        /// <summary>
        /// Columns 30 to 34 hold reward labels for gold, experience, card, fame and RP. None of
        /// them takes a placeholder; the value is shown separately.
        /// </summary>
        RESULT_REWARD_GOLD,
        RESULT_REWARD_EXP,
        RESULT_REWARD_CARD,
        RESULT_REWARD_FAME,
        RESULT_REWARD_RP,
        NO_BT_LOG,
        /// <summary>
        /// Column 36. {0} is the number of battle records kept. NO_BT_LOG at column 35 is the
        /// empty-list text.
        /// </summary>
        BT_LOG_INFO,
        /// <summary>
        /// Column 37. A bare rank suffix: "th" in English, 등 in Korean. ROUND at 38, WIN at 39 and
        /// LOSE at 40 are single words too.
        /// </summary>
        RANK,
        ROUND,
        WIN,
        LOSE,
        /// <summary>
        /// Columns 41 and 42 hold the attack and defend labels.
        /// </summary>
        ATTACK,
        DEFEND,
        /// <summary>
        /// Column 43. BT_SEARCH2 at 44 is a two-line explanation of how opponents are searched for.
        /// </summary>
        BT_SEARCH,
        BT_SEARCH2,
        /// <summary>
        /// Columns 45 to 47 hold currency names. ELRORO reads "Elroro" only in the English row; the
        /// other rows use their own word for the same currency.
        /// </summary>
        GOLD,
        FAME,
        ELRORO,
        /// <summary>
        /// Column 48, the empty-slot text.
        /// </summary>
        EMPTY,
        /// <summary>
        /// Columns 49 and 50 both state the three-card fusion rule. MAX_UPGRADECNT at 51 states the
        /// eight-card upgrade limit; MAXCARD_UPGRADE and MAXCARD_FUSION repeat these limits at 74
        /// and 75.
        /// </summary>
        MAX_FUSIONCNT,
        MIN_FUSIONCNT,
        MAX_UPGRADECNT,
        /// <summary>
        /// Column 52. Takes two arguments. The English row places {1} before {0} in its sentence;
        /// format items match by index, so callers pass the same order for every language.
        /// </summary>
        LIMITED_UPGRADE,
        /// <summary>
        /// Columns 53 to 55 are experience labels. The second one takes two percentages, so 40 and
        /// 65 yield "Exp.(40%-&gt;65%)" in English. The third one takes a rank name in {0}.
        /// </summary>
        UPGRADE_EXP,
        UPGRADE_EXP2,
        UPGRADE_EXP3,
        /// <summary>
        /// Column 56, a single word. SEL_MATERIAL at 57 asks for both the target card and the
        /// material cards.
        /// </summary>
        LV_UP,
        SEL_MATERIAL,
        /// <summary>
        /// Columns 58 and 59 are the name prompt and its title. RULER is at 60, and RULERNAME at 61
        /// reads "Enter the name" in English, which is the same text as column 59.
        /// </summary>
        INPUT_RULERNAME,
        INPUT_RULERNAME2,
        RULER,
        RULERNAME,
        /// <summary>
        /// Column 62, the creation confirmation. REWARD is at 63.
        /// </summary>
        CONFIRM_CREATE,
        REWARD,
        /// <summary>
        /// Column 64. Every row holds the same single star character.
        /// </summary>
        STAR,
        /// <summary>
        /// Column 65. Takes RP and place. The English row turns 1200 and 4 into "RP:1200(4th)".
        /// MYRP_INFO2 at 66 drops the RP prefix.
        /// </summary>
        MYRP_INFO,
        MYRP_INFO2,
        /// <summary>
        /// Column 67. Wins and losses: 10 and 4 render as "10W/4L" in English.
        /// </summary>
        MYBATTLELOG,
        /// <summary>
        /// Column 68, the win rate. The percent sign is already in the text.
        /// </summary>
        MYWIN_RATE,
        /// <summary>
        /// Column 69. Three values joined by dashes, so 1, 2 and 3 render as "1-2-3". The Japanese
        /// row adds spaces around the dashes.
        /// </summary>
        CARD_STAT,
        /// <summary>
        /// Column 70. {0} is the gold gained from the sale.
        /// </summary>
        SELLCARD,
        SELECT_SELLCARD,
        /// <summary>
        /// Column 72, the refusal to sell the ruler card. SELECT_SELLCARD at 71 is the prompt.
        /// </summary>
        CANNOTSOLD,
        /// <summary>
        /// Column 73. Every row ends right after the price label and a space, with no placeholder
        /// for the amount. Any amount has to be appended to the formatted string.
        /// </summary>
        SALE_INFO,
        MAXCARD_UPGRADE,
        MAXCARD_FUSION,
        /// <summary>
        /// Column 76, the full-material notice. SELECT_MATERIALCARD follows at 77.
        /// </summary>
        FULL_MATERIAL,
        SELECT_MATERIALCARD,
        /// <summary>
        /// Column 78, the button title. CHANGE_TYPE_CONFIRM at 79 explains that one of the two
        /// other types is picked at random.
        /// </summary>
        CHANGE_TYPE,
        CHANGE_TYPE_CONFIRM,
        /// <summary>
        /// Column 80. CANNOT_CHANGE_TACTICS names the one menu path where tactics can be changed.
        /// WARNING_ENTRYCARD at 81 asks the player to release deployed cards.
        /// </summary>
        CANNOT_CHANGE_TACTICS,
        WARNING_ENTRYCARD,
        /// <summary>
        /// Columns 82 to 85 hold relative-time pieces with no placeholder. LOGTIME0 stands alone,
        /// and the other three are suffixes that follow a number.
        /// </summary>
        LOGTIME0,
        /// <summary>
        /// The English suffixes begin with a space and the Korean and Japanese ones do not. A
        /// number placed in front therefore reads "5 min. ago" in English and 5분 전 in Korean
        /// without any extra spacing logic.
        /// </summary>
        LOGTIME1,
        LOGTIME2,
        LOGTIME3,
        /// <summary>
        /// Columns 86 and 87. Two three-line refusals that differ only in whether the branch or the
        /// tactics is being changed.
        /// </summary>
        RELEASE_DEPLOY,
        RELEASE_DEPLOY2,
        /// <summary>
        /// Column 88. The storage-full question. No placeholder.
        /// </summary>
        FULL_INVEN,
        /// <summary>
        /// Column 89. {0} is the name of the attacker.
        /// </summary>
        TALKTO_ATTACK,
        /// <summary>
        /// Column 90, the review request text.
        /// </summary>
        REVIEW_TXT,
        /// <summary>
        /// Column 91. Takes a player name in {0} and the acquired item in {1}.
        /// </summary>
        TALKALL_GET5STAR,

        /// <summary>
        /// Columns 92 and 93 are purchase questions; BUY_SLOT names five slots in its text.
        /// DAILY_QUEST at 94 is a title.
        /// </summary>
        BUY_TRAININGROOM,
        BUY_SLOT,
        DAILY_QUEST,
        /// <summary>
        /// Column 95, the account-sync question shown when an ID is already registered.
        /// </summary>
        ALREADY_AUTHID,
        /// <summary>
        /// Columns 96 to 99 are disconnect messages without placeholders. Several end in \n, which
        /// adds a trailing blank line when displayed.
        /// </summary>
        SERVER_ERROR,
        DUPLICATED_CONN,
        BLOCK_MACRO,
        SERVER_DOWN,
        /// <summary>
        /// Column 100. {0} is the number of minutes until the server is reachable again.
        /// </summary>
        SERVER_MAINTENACE,
        /// <summary>
        /// Column 101, a title. USER_RID at 102 is "USER ID:{0}" in every row.
        /// </summary>
        GAMEINFO,
        USER_RID,
        /// <summary>
        /// Column 103, the restart notice for a language change. WELCOME follows at 104.
        /// </summary>
        CHANGE_LANG,
        WELCOME,
        /// <summary>
        /// Columns 105 to 107 hold sharing congratulations. Each takes one value in {0}: a rank, a
        /// stage and a win-streak count.
        /// </summary>
        FB_SHARE_MSG0,
        FB_SHARE_MSG1,
        FB_SHARE_MSG2,
        /// <summary>
        /// Column 108. The English row is much shorter than the others and does not list the rank
        /// groups.
        /// </summary>
        RANK_INFO,
        /// <summary>
        /// Columns 109 to 111 hold the account deletion notice and two confirmation questions, all
        /// without placeholders.
        /// </summary>
        DEL_USERACCOUNT,
        DEL_USERACCOUNT_MSG,
        BAND_DEL_USERACCOUNT_MSG,
        /// <summary>
        /// Columns 112 to 114 hold the logout question, a name prompt and the restart notice.
        /// </summary>
        LOGOUT_MSG,
        INPUT_NAME,
        LOGOUT_RESTART,
        /// <summary>
        /// Columns 115 and 116. Each takes one total-power number in {0}.
        /// </summary>
        MY_TOTALPOWER,
        OP_TOTALPOWER,
        /// <summary>
        /// Column 117. {0} is the friend's name.
        /// </summary>
        INVITE_FRIEND,
        /// <summary>
        /// Column 118. The Korean and English rows use {0} twice, so the same argument fills both
        /// spots.
        /// </summary>
        INVITE_REWARD,
        /// <summary>
        /// Column 119. {0} is the membership number.
        /// </summary>
        BAND_USER_KEY,
        /// <summary>
        /// Columns 120 to 122 hold post texts. Each takes a player name in {0} and a rank, stage or
        /// streak in {1}.
        /// </summary>
        POSTING_MSG0,
        POSTING_MSG1,
        POSTING_MSG2,
        /// <summary>
        /// Column 123. Every row is a JSON object with title, text, cancel and ok keys, with its
        /// quotes escaped for C#. Because it contains literal braces, it cannot be used as a
        /// String.Format template: a brace that does not start a valid format item makes Format
        /// throw FormatException.
        /// </summary>
        QUIT_TEXTS,
        /// <summary>
        /// Column 124. It has the same JSON shape and key names as QUIT_TEXTS and the same brace
        /// rule applies. The \n inside the text value is a real newline character in the string.
        /// </summary>
        ADS_RELEASE_TEXTS,
        /// <summary>
        /// Column 125. The English row adds a line break between the two words.
        /// </summary>
        PROTECTED_BEGINNER,

        /// <summary>
        /// Column 126. Takes the rank in {0} and the fame cost in {1}.
        /// </summary>
        PROMOTION_MSG,
        /// <summary>
        /// Column 127, a list title. BAND_ITEM_INFO follows at 128.
        /// </summary>
        SINGLE_REWARD,
        BAND_ITEM_INFO,
        /// <summary>
        /// Columns 129 and 130 hold the post title and subtitle. BAND_INVITE_POSTING_TEXT at 131
        /// takes the sender's name in {0}.
        /// </summary>
        BAND_POSTING_SUBTITLE,
        BAND_POSTING_SUBTEXT,
        BAND_INVITE_POSTING_TEXT,
        /// <summary>
        /// Columns 132 and 133 hold the already-posted notices. Neither takes a placeholder.
        /// </summary>
        ALREADY_POSTING_MSG0,
        ALREADY_POSTING_MSG1,
        /// <summary>
        /// Column 134. Four placeholders: two invite counts, the remaining invites and the time
        /// left. Fewer than four arguments makes String.Format throw FormatException.
        /// </summary>
        ALREADY_POSTING_INFO,
        /// <summary>
        /// Column 135. {0} is the total number of invited people.
        /// </summary>
        REFERRER_CNT_INFO,
        /// <summary>
        /// Columns 136 to 139 hold the time-left texts for days, hours, minutes and a clock form.
        /// </summary>
        EXPIRED_MAILTM0,
        EXPIRED_MAILTM1,
        EXPIRED_MAILTM2,
        /// <summary>
        /// The {0:00}:{1:00} items pad each integer to two digits, so 5 and 7 render as 05:07 in
        /// the Korean row.
        /// </summary>
        EXPIRED_MAILTM3,
        /// <summary>
        /// Columns 140 and 141 hold the mine questions. In the English row, UPGRADE_GOLDMINE
        /// contains {0} and in the Korean row it does not. String.Format ignores unused extra
        /// arguments, so passing a level works for both rows.
        /// </summary>
        BUY_GOLDMINE,
        UPGRADE_GOLDMINE,
        /// <summary>
        /// Columns 142 and 143 hold the upgrade cancel warning and the finish-now question.
        /// </summary>
        UP_GOLDMINE_CANCEL,
        UP_GOLDMINE_NOWFINISH,
        /// <summary>
        /// Columns 144 and 145 hold the card release question and the card-pick title.
        /// </summary>
        GM_GUARDER_CANCEL,
        GM_SEL_GUARDER,
        /// <summary>
        /// Column 146. Holds three dash-led help lines. GM_MINING_COMPLETED at 147 is a short
        /// status text.
        /// </summary>
        GOLDMINE_TIP,
        GM_MINING_COMPLETED,
        /// <summary>
        /// Column 148 is a title. Columns 149 to 152 are the texts for the four reset choices. The
        /// first choice is free and the other three state a cost of 10,000 gold in their text.
        /// </summary>
        RESET_TR,
        RESET_TR_BTN0,
        RESET_TR_BTN1,
        RESET_TR_BTN2,
        RESET_TR_BTN3,
        /// <summary>
        /// Column 153. States the level-10 limit on resetting. NO_TR_CARD is at 154 and
        /// RESET_CONFIRM_TR at 155.
        /// </summary>
        DONOT_RESET_TR,
        NO_TR_CARD,
        RESET_CONFIRM_TR,
        /// <summary>
        /// Column 156. Splitting on '/' gives two pieces, the streak-win text and the streak-loss
        /// text. Each piece contains {0}, so the same count fills whichever piece is chosen.
        /// </summary>
        MAX_SUCCESSIVE_WIN,
        /// <summary>
        /// Columns 157 and 158 hold the two advance texts. Both share a long introduction and
        /// differ only in their last line: a prompt to pick a material card, or a notice that none
        /// exists.
        /// </summary>
        OVER_LV_TXT,
        DONOT_OVER_LV,
        /// <summary>
        /// Column 159. Takes a name in {0} and a star count in {1}.
        /// </summary>
        HERO_DSCRT_NAME,
        /// <summary>
        /// Column 160. A comma-separated list. Splitting any row on ',' gives five choices, none
        /// first and then one to four hours, in that order.
        /// </summary>
        HOUR,
        /// <summary>
        /// Columns 161 and 162 hold the protection-time prompt and the tutorial toggle label.
        /// </summary>
        SET_PROTECT_TIME,
        OP_DISPLAY_TUTO,
        /// <summary>
        /// Column 163. Takes the current rank in {0} and the next rank in {1}, joined by an arrow.
        /// </summary>
        DIRECT_STR_CONFIRM,


        /// <summary>
        /// Column 164, the long referral text. BTN_TEXT_COPY follows at 165.
        /// </summary>
        COMMEND_TEXT,
        BTN_TEXT_COPY,
        /// <summary>
        /// Column 166. The Korean row spaces the two syllables apart.
        /// </summary>
        BTN_TEXT_DIRECT_STR,
        /// <summary>
        /// Columns 167 and 168 each take one rank in {0}.
        /// </summary>
        LAST_SEASON_RANK,
        CUR_SEASON_RANK,
        /// <summary>
        /// Column 169 is a title. LAST_SEASON_RANK_INFO2 at 170 is "{0} : {1}".
        /// LAST_SEASON_RANK_BTN at 171 repeats the column 169 text in the Korean, English and
        /// Japanese rows.
        /// </summary>
        LAST_SEASON_RANK_INFO,
        LAST_SEASON_RANK_INFO2,
        LAST_SEASON_RANK_BTN,

        /// <summary>
        /// Column 172. Takes a friend's name in {0}.
        /// </summary>
        INVITE_KAKAO_MSG,
        /// <summary>
        /// Columns 173 to 175 hold the consent screen texts; the first two are identical in the
        /// Korean row.
        /// </summary>
        SHARING_INFO,
        SHARING_INFO_TITLE,
        SHARING_INFO_TEXT,
        /// <summary>
        /// Columns 176 and 177 are button words. KAKAO_USER_KEY at 178 takes a member number in
        /// {0}.
        /// </summary>
        AGREE,
        WITHDRAW,
        KAKAO_USER_KEY,
        /// <summary>
        /// Column 179, the withdrawal warning. KF_PROMOTION_MSG at 180 is a note without
        /// placeholders.
        /// </summary>
        KAKAO_WITHDRAW_MSG,
        KF_PROMOTION_MSG,

        /// <summary>
        /// Columns 181 to 183 hold the three training-in-progress labels, for strength,
        /// intelligence and charm.
        /// </summary>
        TR_TYPE0,
        TR_TYPE1,
        TR_TYPE2,
        /// <summary>
        /// Column 184, the hide-for-today label.
        /// </summary>
        DONOTSHOW_TODAY,
        /// <summary>
        /// Column 185. {0} is the download progress shown below the text.
        /// </summary>
        RES_DOWNLOADING,
        /// <summary>
        /// Column 186, the guest-login warning. OP_BLOCK_ADS at 187 is a toggle label.
        /// </summary>
        GUESTLOGIN,
        OP_BLOCK_ADS,
        /// <summary>
        /// Column 188. Each row names its own language, which identifies the row order: Korean,
        /// English, Japanese, Simplified Chinese, Traditional Chinese.
        /// </summary>
        CUR_LANG,
        /// <summary>
        /// Column 189, the language prompt.
        /// </summary>
        SELECT_LANGUAGE,
        /// <summary>
        /// Columns 190 to 192 hold level-gated refusals. None of them takes a placeholder.
        /// </summary>
        LIMIT_MSG0,
        LIMIT_MSG1,
        LIMIT_MSG2,
        /// <summary>
        /// Column 193. {0} is the attendance gift.
        /// </summary>
        ATTENDANCE_BONUS_MSG,
        /// <summary>
        /// Column 194. Splitting on '/' gives four pieces in every row: the label, then day, hour
        /// and minute texts. Each of the last three contains its own {0}.
        /// </summary>
        LEFT_ATTENDANCE_EVT,
        /// <summary>
        /// Column 195. Identical in every row, a fixed token followed by a space and {0}.
        /// </summary>
        ICON_GOLD,

        //건설센터 레벨업 테스트
        NTF_BUILD0,
        /// <summary>
        /// NTF_BUILD0 to NTF_BUILD6 are columns 196 to 202. Their templates use format indices 1, 2
        /// and 3 and never 0. Wherever {3} appears, String.Format needs at least four arguments,
        /// and argument 0 is skipped.
        /// </summary>
        NTF_BUILD1,
        /// <summary>
        /// The &amp;F..&amp; sequences have no meaning to String.Format and pass through as literal
        /// text. Only the brace items are replaced.
        /// </summary>
        NTF_BUILD2,
        NTF_BUILD3,
        /// <summary>
        /// NTF_BUILD4 is column 200. It holds the name in {2}, the card in {3} and a training count
        /// in {1}.
        /// </summary>
        NTF_BUILD4,
        /// <summary>
        /// NTF_BUILD5 is column 201. It wraps {3} in escaped double quotes after the name in {2}.
        /// </summary>
        NTF_BUILD5,
        /// <summary>
        /// NTF_BUILD6 is column 202. It holds the name in {2}, a fixed star count, and the card in
        /// {3}.
        /// </summary>
        NTF_BUILD6,

        //어그로 전광판
        YELL,
        /// <summary>
        /// Column 204. YELL, just before it, is column 203 and holds the message prompt.
        /// </summary>
        MINE_UPGRADED,

        //적장수 공개
        SHOW_ALL_INFO,
        /// <summary>
        /// Column 206, a '/'-separated unit list; SHOW_ALL_INFO just before it is column 205 and
        /// takes a gold cost. The Korean row splits into nine pieces, with 천 at index 3, 만 at 4 and
        /// 억 at 8. The English row splits into ten pieces, with K at 3, M at 6 and G at 9. All
        /// other pieces are empty, so the piece count and positions vary by row.
        /// </summary>
        NUMBER_UNIT,

        //서버 점검
        SERVER_WILL_MAINTENANCE,

        //카드 병종
        CARD_JOBTYPE,
    }

    /// <summary>
    /// A compile-time constant. C# copies its value into every assembly that reads it, so changing
    /// the text requires recompiling those callers. The value is a run of Hangul syllables followed
    /// by a few digits and Latin letters, with no separators or format items.
    /// </summary>
    public const string DefStrPlain = "가개갸걔거게겨계고과괘괴교구궈궤귀규그긔기까깨꺄꺠꺼께껴꼐꼬꽈꽤꾀꾜꾸꿔꿰뀌뀨끄끠끼나내냐냬너네녀녜노놔놰뇌뇨누눠눼뉘뉴느늬니다대댜댸더데뎌뎨도돠돼되됴두둬뒈뒤듀드듸디따때땨떄떠떼뗘뗴또똬뙈뙤뚀뚜뚸뛔뛰뜌뜨띄띠라래랴럐러레려례로롸뢔뢰료루뤄뤠뤼류르릐리마매먀먜머메며몌모뫄뫠뫼묘무뭐뭬뮈뮤므믜미바배뱌뱨버베벼볘보봐봬뵈뵤부붜붸뷔뷰브븨비빠빼뺘뺴뻐뻬뼈뼤뽀뽜뽸뾔뾰뿌뿨쀄쀠쀼쁘쁴삐사새샤섀서세셔셰소솨쇄쇠쇼수숴쉐쉬슈스싀시싸쌔쌰썌써쎄쎠쎼쏘쏴쐐쐬쑈쑤쒀쒜쒸쓔쓰씌씨아애야얘어에여예오와왜외요우워웨위유으의이자재쟈쟤저제져졔조좌좨죄죠주줘줴쥐쥬즈즤지짜째쨔쨰쩌쩨쪄쪠쪼쫘쫴쬐쬬쭈쭤쮀쮜쮸쯔쯰찌차채챠챼처체쳐쳬초촤쵀최쵸추춰췌취츄츠츼치카캐캬컈커케켜켸코콰쾌쾨쿄쿠쿼퀘퀴큐크킈키타태탸턔터테텨톄토톼퇘퇴툐투퉈퉤튀튜트틔티파패퍄퍠퍼페펴폐포퐈퐤푀표푸풔풰퓌퓨프픠피하해햐햬허헤혀혜호화홰회효후훠훼휘휴흐희히2459AaBbCcDdEeFfGgHhIiJjKkOoPpQqSsTtUuVvWwXxYyZz";


    /// <summary>
    /// The initializer creates six elements, all null. The length stays 6 unless the field itself
    /// is replaced, because it is public and not readonly.
    /// </summary>
    public static string[] txtRulerLevel = new string[6];

    /// <summary>
    /// Like txtRulerLevel, but with 24 elements. All are null until something assigns them.
    /// </summary>
    public static string[] txtHeroLevel = new string[24];

    /// <summary>
    /// txtRes is 5 by 209: GetLength(0) is the five languages and GetLength(1) matches the count of
    /// Type members after NONE. C# requires every row of a rectangular initializer to have the same
    /// length, so a missing entry in one row fails to compile. An entry inserted at the same wrong
    /// position in every row compiles and shifts every later lookup by one. The last column,
    /// CARD_JOBTYPE at 208, splits on '/' into four pieces with an empty first piece.
    /// </summary>
    public static string[,] txtRes = new string[,] {

        {
            "카드 삼국지",
            "카드삼국지 description",
            "게임을 종료하시겠습니까?",
            "서버와 연결에 실패 또는 끊어졌습니다.",
            "서버와의 연결이 끊어졌습니다\n잠시후 다시 시도해주세요.",

            "무력:{0}, 지력:{1}, 매력:{2}",
            "무력:{0}\n지력:{1}\n매력:{2}\n전투력:{3}",
            "필요 금: {0}",
            "필요 명성: {0}",
            "강화 가능카드: {0}장",
            "합성 가능카드: {0}장",
            "광산 배치 중에는 판매를 할 수 없습니다.",
            "수련 중에는 강화를 할 수 없습니다.",
            "판매 금액: {0}",
            "정말 판매하시겠습니까?",
            "진급경험치({0}%)",
            "최대 강화 완료",

            "이미 같은 이름의 장수가 배치되어있습니다.",
            "장수 배치는 최대 6명입니다.",
            "- 장수를 드래그하여 이동 시킬 수 있습니다.\n- 능력치 또는 전술 정보를 선택할 수 있습니다.",

            "수련을 할 카드가\n존재하지 않습니다.",
            "같은 등급의 재료로\n사용할 카드가\n존재하지 않습니다.",
            "재료카드가 없습니다.",
            "정말로 수련을 취소하시겠습니까?\n취소하게 되면 재료로 사용한 카드는\n다시 돌려받지 못합니다.",
            "수련을 즉시 완료하시겠습니까?",
            "상점에서 수련장을 추가 구매 하시겠습니까?",
            "- 수련에는 같은 등급의 카드와 명성, 시간이 소모됩니다.\n- 수련중인 카드는 전쟁에 출전할 수 없습니다.\n- 수련 +11부터는 수련 초기화가 불가능합니다.",

            "없음",
            "[승리 보상]",
            "정말 구매하시겠습니까?",
            "획득 금",
            "획득 경험치",
            "획득 카드",
            "획득 명성",
            "획득 RP",

            "대전 기록이 없습니다.",
            "대전 기록은 최대\n{0}개까지 저장되며.\n가장 오래된 기록부터\n삭제됩니다.",
            "등",
            "전",
            "승",
            "패",
            "공격",
            "방어",

            "상대를 검색해주세요.",
            "검색 기준은 군주의 계급을 우선으로 하며, 적당한 상대를\n찾을 수 없는 경우 RP를 기준으로 검색합니다.",
            "금",
            "명성",
            "마나스톤",
            "비어있습니다.",
            "합성은 3장의 카드만 가능합니다.",
            "합성은 3장의 카드가 필요합니다.",
            "강화는 한 번에 최대 8장이 가능합니다.",
            "{0}일 때에는 {1}까지 강화가 제한됩니다.",
            "진급경험치({0}%)",
            "진급경험치({0}%->{1}%)",
            "진급경험치({0} 진급)",
            "진급",
            "강화 대상과 재료카드를 모두 선택해주세요.",
            "군주명을 입력하세요",
            "군주명 입력",
            "군주",
            "군주명",
            "이대로 생성하시겠습니까?",
            "보상",
            "☆",
            "RP:{0}({1}등)",
            "{0}({1}등)",
            "{0}승/{1}패",
            "승률:{0}%",
            "{0}-{1}-{2}",
            "카드를 판매하여 {0}금을 얻었습니다.",
            "판매 할 카드를 선택하여주세요",
            "군주는 판매할 수 없습니다.",
            "카드: {0}, 금액: ",
            "강화 재료카드는 최대 8장입니다.",
            "합성 재료카드는 최대 3장입니다.",
            "재료카드가 이미 가득차있습니다.",
            "재료카드를 선택해주세요.",

            "병종교체",
            "현재의 병종을 제외한 나머지 두 병종 중\n한가지로 랜덤하게 교체합니다.",
            "전술 변경을 할 수 없습니다.\n내정>부대관리에서만 가능합니다.",
            "배치 중인 카드가 존재합니다.\n배치 해제를 해주세요.",

            "방금 전",
            "분 전",
            "시간 전",
            "일 전",

            "배치 중인 카드는 병종 변경을 할 수 없습니다.\n배치해제를 해주십시요.\n또는 내정>부대관리에서 변경 가능합니다.",
            "배치 중인 카드는 전술 변경을 할 수 없습니다.\n배치해제를 해주십시요.\n또는 내정>부대관리에서 변경 가능합니다.",
            "카드 저장 공간이 부족합니다.\n최대 소지 개수를 확장하시겠습니까?",
            "{0}님으로부터 공격을 받았습니다.\n전쟁 기록을 확인해주세요.",
            "카드 삼국지를 플레이 해 주셔서 감사합니다!\n지금 게임을 다운받으신 스토어에 리뷰를\n남겨주시면 마나스톤 5개를 선물로 드립니다.",
            "[{0}]님이 {1} 획득하셨습니다!",
            "수련장을 추가하시겠습니까?",
            "카드 슬롯 5장을 추가하시겠습니까?",
            "일일 퀘스트",
            "이미 등록하신 아이디입니다.\n기존 계정과 동기화시키시겠습니까?",
            "서버 장애입니다.\n잠시 후 다시 시도해주세요.\n",
            "접속이 종료되었습니다.\n\n다른 곳에서 동일한 계정으로\n접속한 유저가 있습니다.\n",
            "접속이 종료되었습니다.\n\n매크로 툴 사용이 의심되어\n연결을 끊습니다.",
            "접속이 종료되었습니다.\n\n서버를 점검중입니다.\n잠시 후 다시 시도하여주십시요.\n",
            "서버를 점검중입니다.\n{0}분 후에 접속 가능합니다.\n잠시 후 다시 시도하여주십시요.\n",
            "게임 정보",
            "USER ID:{0}",
            "언어를 변경하여 재실행합니다.",
            "카드 삼국지에 오신것을 환영합니다.",
            "{0} 진급을 축하합니다!!\n이 소식을 친구들과 공유해 보세요!\n선물로 5 마나스톤을 드립니다.",
            "축하합니다!!\n싱글대전의 {0} 스테이지를 완료하였습니다!\n이 소식을 친구들과 공유해 보세요!\n선물로 5 마나스톤을 드립니다.",
            "축하합니다!!\n멀티대전에서 {0} 연속 승리하였습니다!\n이 소식을 친구들과 공유해 보세요!\n선물로 5 마나스톤을 드립니다.",
            "랭킹은 [현령-태수]\n[목-왕], [승상-황제]\n그룹으로 나뉘며 RP를\n기준으로 정해집니다.",
            "계정이 삭제되었습니다.\n게임을 다시 시작합니다.",
            "정말 계정을 초기화 시키시겠습니까?\n게임 내 모든 데이터가 삭제됩니다.",
            "게임을 정말 탈퇴하시겠습니까?\n게임 내 모든 데이터가 삭제됩니다.",
            "게임을 로그아웃 하시겠습니까?",
            "이름을 입력하세요",
            "로그아웃을 하여 게임을 재실행합니다.",
            "아군 총 전투력 {0}",
            "적군 총 전투력 {0}",
            "{0}님에게\n초대 메세지를 보내시겠습니까?",
            "친구 {0}명을 초대하여 보상으로\n{0}이 지급되었습니다.\n수신함을 확인해주세요.",
            "밴드 회원번호 : {0}",
            "[{0}]님이 '카드삼국지'에서 {1} 진급하였습니다.!!\n모두 축하해주세요~ ",
            "[{0}]님이 '카드삼국지'의 싱글대전의 {1}스테이지를 완료하였습니다!!\n모두 축하해주세요~",
            "[{0}]님이 '카드삼국지'의 멀티대전에서 {1}연속 승리하였습니다!!\n모두 축하해주세요~",
            "{\"title\":\"게임종료\",\"text\":\"게임을 종료하시겠습니까?\",\"cancel\":\"아니오\",\"ok\":\"예\"}",
            "{\"title\":\"Error\",\"text\":\"현재 동영상 광고 수신을 차단 중입니다.\n차단 옵션을 해제하고 바로 광고를 시청하시겠습니까?\",\"cancel\":\"아니오\",\"ok\":\"예\"}",
            "초심자 보호 중",
            "현재 {0} 진급할 수 있습니다.\n진급에는 {1} 명성이 필요합니다.",
            "보상 카드 목록",
            "밴드 아이템은 종류와 관계 없이 하루 최대 세 번까지 구매가 가능합니다.",
            "캐주얼한 카드 전략 대전 카드삼국지!",
            "여러분을 삼국시대로 초대합니다. 지금 천하제패에 도전하세요!",
            "{0}님이 카드삼국지의 아이템을 선물로 보내셨습니다! 아래의 링크를 통해 게임을 설치하면 만원 상당의 아이템을 받을 수 있습니다!",
            "이미 밴드 아이템(턴)을 구매하고 초대 포스팅을 올리셨습니다.",
            "이미 밴드 아이템(명성)을 구매하고 초대 포스팅을 올리셨습니다.",
            "지금까지 초대한 친구(턴):{0}명\n지금까지 초대한 친구(명성):{1}명\n\n남은 초대 가능 인원:{2}명\n다음 포스팅까지 남은 시간:{3}",
            "총 초대 인원:{0}명",

            "남은 시간 : {0}일",
            "남은 시간 : {0}시간",
            "남은 시간 : {0}분",
            "남은 시간 : {0:00}:{1:00}",

            "광산을 추가하시겠습니까?",
            "광산을 업그레이드 하시겠습니까?",
            "정말로 업그레이드를 취소하시겠습니까?\n업그레이드에 사용된 금은\n다시 돌려받지 못합니다.",
            "업그레이드를 즉시 완료하시겠습니까?",
            "카드를 해제시키겠습니까?",
            "카드 선택",
            "- 광산을 터치하여 카드를 배치할 수 있습니다.\n- 광산에 배치한 카드의 지력과 매력이 높을 수록 금 획득량이 높아집니다.\n- 광산에 배치한 카드의 전투력이 높을수록 약탈량이 줄어듭니다.",
            "채광 완료",
            "수련 초기화",
            "모든 수련을 초기화합니다. 초기화 비용은 들지 않습니다.",
            "무력 수련을 초기화합니다. 초기화 비용 : 금 10,000",
            "지력 수련을 초기화합니다. 초기화 비용 : 금 10,000",
            "매력 수련을 초기화합니다. 초기화 비용 : 금 10,000",
            "수련 초기화는 수련레벨 10 이하에서만 가능합니다.",
            "수련이 되지 않은 카드입니다.",
            "수련 초기화를 정말 진행하시겠습니까?",
            "{0} 연승중/{0} 연패중",
            "승급을 시작합니다.\n승급한 카드는 마궁수 계급으로 돌아가며, 동일한\n계급의 일반 카드보다 3만 더 높은 전투력을 가지게 됩니다.\n\n승급의 재료로 동일한 이름의 카드 한 장이 필요합니다.\n재료로 사용할 카드를 선택 후 확인을 눌러주세요.",
            "승급을 시작합니다.\n승급한 카드는 마궁수 계급으로 돌아가며, 동일한\n계급의 일반 카드보다 3만 더 높은 전투력을 가지게 됩니다.\n\n승급의 재료로 동일한 이름의 카드 한 장이 필요합니다.\n재료로 사용할 수 있는 카드가 존재하지 않습니다.",
            "이름:{0}({1}☆)",
            "없음,1시간,2시간,3시간,4시간",
            "원하시는 보호 시간을 선택하세요.",
            "게임 실행 시 튜토리얼 보기.",
            "마나스톤을 사용하여 다음 계급으로 진급합니다.\n{0} -> {1}",
            "아래 복사 버튼을 누르면 카드삼국지 다운로드 url이 클립보드에\n저장됩니다. 카드삼국지를 친구에게 추천하고 친구가 복사된 url을\n통해 게임을 새로 설치하면 한명 당 마나스톤 5개가 지급되며,\n새로 설치한 친구는 50 마나스톤과 10,000금을 받습니다.",
            "복사하기",
            "진   급",
            "• 이전 순위 : {0}",
            "• 이번 순위 : {0}",
            "이전 랭킹",
            "{0} : {1}",
            "이전 랭킹",
            "{0}님에게\n초대 메세지를 보내시겠습니까?\n카카오톡으로 메세지를 보냅니다.",
            "제3자 정보제공 동의",
            "제3자 정보제공 동의",
            "카카오친구가 아닌 제 3자와 대전 시에 사용자의\n카카오 닉네임과 프로필 이미지가 노출됩니다.\n제3자 정보제공에 동의하지 않으면\n게임을 이용할 수 없으며 탈퇴처리 됩니다.",
            "동의",
            "철회",
            "카카오 회원번호 : {0}",
            "탈퇴 즉시 모든 데이터가 삭제되며,\n다시 복구 불가능합니다.\n정말로 게임을 탈퇴하시겠습니까?",

            "게임이 설치되어 있으면 효과는 자동적으로 적용됩니다.",
            "무력 수련중",
            "지력 수련중",
            "매력 수련중",

            "오늘 다시 보지 않기",
            "게임에 필요한 리소스를 다운로드 중입니다...\n({0})",
            "게스트로 로그인을 하면 게임 삭제, 디바이스 변경,\n 게임 탈퇴 시 데이터가 삭제될 수 있습니다.",
            "동영상 광고 수신 차단",
            "한국어",
            "게임내 언어를 선택해주세요",

            "광산 업그레이드는 태수 이상부터 가능합니다.",
            "카드 수련은 태수 이상부터 가능합니다.",
            "태수 이상부터 명성으로 카드를 구매하실 수 있습니다.",
            "출석 선물로 {0}을 받았습니다!",

            "남은시간 : / {0}일/ {0}시간/ {0}분",
            "$1$ {0}",

            "{2:S}&F8&님이&F15& 싱글대전 완료",
            "{2:S}&F8&님이&F15& 멀티대전&F11& {1:D} 연승",
            "{2:S}&F8&님의&F15& {3:S}&F13& 대장군&F15& 진급",
            "{2:S}&F8&님의&F15& {3:S}&F4& 승급",
            "{2:S}&F8&님의&F15& {3:S}&F4& 수련({1:D})&F15&완료" ,

            "{2:S}:&F8&\"&F15&{3:S}&F8&\"",
            "{2:S}&F8&님이&F12& 5★ {3:S}&F8& 획득",

            //어그로 전광판
            "전광판에 쓰고싶은 내용을 쓰십시오.",

            //건설센터 레벨업
            "광산 레벨업",

            //적장수 공개
            "적장수 공개\n{0} 금",

            "///천/만////억",

            //서버점검
            "서버점검이 {0}분후 시작됩니다.\n(점검시간 약 {1}분)",
            //카드병종
            "/전쟁/광산/수련",
    },
    {
        "Card Three Kingdoms",
        "Card Three Kingdoms description",
        "Do you want to quit?",
        "It is not connected.\nPlease try again later.",
        "You are disconnected.\nPlease try again later.",

        "STR:{0},INT:{1},CHA:{2}",
        "STR:{0}\nINT:{1}\nCHA:{2}\nPower:{3}",
        "Needed Gold: {0}",
        "Needed Fame: {0}",
        "Available Card: {0}",
        "Available Card: {0}",
        "You cannot sell during training.",
        "You cannot upgrade during training.",
        "Selling price: {0}",
        "Do you really want to sell?",
        "Promotion Exp.({0}%)",
        "Upgraded MAX",

        "A same card is already deployed.",
        "Maximum number of deployment of card is 6.",
        "- You can move a card by dragging.\n- You can switch the stats/tactics information.",

        "Available card doesn't exist.",
        "Material card\ndoesn't exist.",
        "You don't have a material card.",
        "Do you really want to cancel the training?\nIf you cancel it, a material card\nwon't be returned.",
        "Do you want to finish the training right away?",
        "Will you buy a training field at the shop?",
        "- The same level of card, Fame and time is needed for training.\n- The card at training cannot go to the war. \n- Training is possible to initialize up to +10, No initialize from +11 to 15.",

        "---",
        "[Reward]",
        "Do you really want to buy?",
        "Gold achieved",
        "Exp. achieved",
        "Card achieved",
        "Fame achieved",
        "RP achieved",

        "You don't have a battle record.",
        "The battle record\nwill be saved upto {0}.\nIt will be deleted\nfrom the oldest.",
        "th",
        "R",
        "Win",
        "Lose",
        "Attack",
        "Defense",

        "Please search for the opponent.",
        "The search is based on the level of Ruler. If you cannot\nfind a suitable opponent, search by the RP.",
        "Gold",
        "Fame",
        "Elroro",
        "Empty.",
        "Fusion is possible with 3 cards.",
        "You need 3 cards for Fusion.",
        "Upgraed is possible upto 8 cards.",
        "There is a restriction of upgrade\nto {1} when {0}.",
        "Exp.({0}%)",
        "Exp.({0}%->{1}%)",
        "Exp.({0} Prom.)",
        "Promotion",
        "Select material & object card.",
        "Please enter the name.",
        "Enter the name",
        "Ruler",
        "Enter the name",
        "Do you want to generate?",
        "Reward",
        "☆",
        "RP:{0}({1}th)",
        "{0}({1}th)",
        "{0}W/{1}L",
        "Odds {0}%",
        "{0}-{1}-{2}",
        "You gain {0} Gold by selling a card.",
        "Choose a card to sell.",
        "You cannot sell a ruler.",
        "Card: {0}, Price: ",
        "Material cards of Upgrade are upto 8.",
        "Material cards of Fusion are upto 3.",
        "It's already full for material cards.",
        "Choose a material card.",

        "Change military branch",
        "Replace randomly one of two military\nbranches except current one.",
        "You cannot change tactics.\nYou can change it only under Dom.>Prepare for war.",
        "Please retry the Traning after\ncancel the ready of card.",

        "Just now",
        " min. ago",
        " hours ago",
        " days ago",

        "The deployed card cannot be changed under military branch.\nPlease release the deployed card.\nOr you can change it under Dom.>Prepare for war.",
        "You cannot change tactics of the deployed card.\nPlease release the deployed card.\nOr you can change it under Dom.>Prepare for war.",
        "You don't have enough space to store your cards.\nDo you want to increase your maximum number of possesion?",
        "{0} attack you.\nCkeck the war record.",
        "Thank you for playing Card Three Kingdoms!\nIf you leave your review at store you downloaded\nthe game from, you get 5 elroros as a gift.",
        "[{0}] acquired {1}!",
        "Do you want to add a training field?",
        "Do you want to add 5 card slots?",
        "Daily Quest",
        "It's alredy registered ID.\nDo you want to sync with existing account?",
        "Server error.\nPlease try again later.\n",
        "Connection is terminated.\n\nThe same user account is connected\nfrom different access.\n",
        "Connection is terminated.\n\nSuspicion of using a macro tool is detected.",
        "Connection is terminated.\n\nServer maintenance is in progress.\nPlease try again later.\n",
        "Server maintenance is in progress.\nAfter {0} minutes,\nthe service will be resumed.\nPlease try again later.\n",
        "Game Information",
        "USER ID:{0}",
        "We restart the game with a different language.",
        "Welcome to Card Three Kingdoms!",
        "You are promoted to {0}!!\nShare this with your friends!\nWe will gift you 5 Elroro.",
        "Congratulations!!\n You completed {0} stage!\nShare this with your friends!\nWe will gift you 5 Elroro.",
        "Congratulations!!\nYou are on a {0} winning streak!\nShare this with your friends!\nWe will gift you 5 Elroro.",
        "Ranking is determined\nby RP.",
        "Account is deleted.\nRestart the game.",
        "Are you sure want to reset the data of account?\nAll of game date will be deleted.",
        "Are you sure want to withdrawal account?\nAll of game date will be deleted.",
        "Are you sure want to logout?",
        "Enter the name.",
        "Logout and restart the game.",
        "Total power of mine: {0}",
        "Total power of enemy: {0}",
        "Do you want to send\nan invitation to {0}?",
        "You received {0} as a reward for invite {0} friends.\nCheck your mail.",
        "BAND membership number : {0}",
        "[{0}] is promoted to {1} at 'Card Three Kingdoms'!!\nCongratulations~ ",
        "[{0}] completed {1} stage at 'Card Three Kingdoms'!!\nCongratulations~",
        "[{0}] is on {1} multi battle winning streak at 'Card Three Kingdoms'!!\nCongratulations~",
        "{\"title\":\"Quit\",\"text\":\"Would you end this game?\",\"cancel\":\"Cancel\",\"ok\":\"OK\"}",
        "{\"title\":\"Error\",\"text\":\"The reception of the video ads option is blocked.\nDo you want to disable the blocking option, and view the ads now?\",\"cancel\":\"Cancel\",\"ok\":\"OK\"}",
        "Beginner\nProtection",
        "You can promote to {0}.\nNeeded Fame for promotion: {1}",
        "Reward Card List",
        "You can purchase the BAND item up to 3 in a day.",
        "Three Kingdoms battle card game!",
        "Is the game Three Kingdoms too difficult? Not any more!  Meet the game, 'Card Three Kingdoms'!",
        "{0} send a gift from 'Card Three Kingdoms'! Install the game through download link and receive the items!",
        "You already purchased BAND item(Turn) and posted to BAND.",
        "You already purchased BAND item(Fame) and posted to BAND.",
        "Number of invited friends(Turn):{0}\nNumber of invited friends(Fame):{1}\n\nRest of the number of invitations:{2}\nRest of the time to next posting:{3}",
        "Tatal invited friends:{0}",

        "Time Left {0} Day",
        "Time Left {0} Hour",
        "Time Left {0} Minute",
        "Time Left {0:0}:{1:00}",

        "Do you want to add a gold mine?",
        "Current gold mine is lv.{0}.\nDo you want to upgrade?",
        "Do you really want to cancel the upgrade?\nIf you cancel it, a gold won't be returned.",
        "Do you want to finish upgrade now?",
        "Do you want to dismiss the card from the mine?",
        "Select a card.",
        "- You can palce a card to mine by touch.\n- The higher card's INT & CHA will make more gold.\n- The higher card's POWER will save more gold from the war.",
        "Mining Completed",
        "Traning Reset",
        "Reset all training. Cost: 0 Gold",
        "Reset the STR training. Cost: 10,000 Gold",
        "Reset the INT training. Cost: 10,000 Gold",
        "Reset the CHA training. Cost: 10,000 Gold",
        "You can initialize that card's training is below +10.",
        "He or She is not trained.",
        "Are you sure want to initialize the Traning?",
        "{0} W STRK/{0} L STRK",
        "Start the advance.\nThe advanced card returns level to Cadet,\nbut the card has power +30,000 than general card.\n\nThe advance needs a card with the same name as the material.\nSelect the material  card and touch the OK button.",
        "Start the advance.\nThe advanced card returns level to Cadet,\nbut the card has power +30,000 than general card.\n\nThe advance needs a card with the same name as the material.\nThere is no card for material.",
        "Name:{0}({1}☆)",
        "None,1Hour,2Hour,3Hour,4Hour",
        "Check your protection time you want.",
        "Show the tutorials at startup.",
        "Promote the card by using Elroro.\n{0} -> {1}",
        "Copy the download link of Card Three Kingdoms,\nand send to your friends. If your friend download\nthrough the link, you'll get 5 Elroro at once.\nAnd your friend will get 50 Elroro and 10,000 Gold.",
        "Copy",
        "Promotion",
        "• Previous Rank : {0}",
        "• Current Rank   : {0}",
        "Previous Ranking",
        "{0} : {1}",
        "Previous Ranking",
        "Do you want to send a invitation to {0}\nthrough the message of KAKAO?",
        "Permission to Public ",
        "Personal information sharing to a 3rd person",
        "Your nickname and profile\nimage is opened to public.\nIf you do not want,\nyou have to unsubscribe the game.",
        "Agree",
        "Withdraw",
        "Kakao Membership Number : {0}",
        "Are you sure want to\nwithdrawal account?\nAll of game date will be deleted.",

        "If the game is installed, the effect is activated automatically.",
        "STR. Training",
        "INT. Training",
        "CHA. Training",

        "Don't show today.",
        "resouce downloading...\n({0})",
        "If you log in as a guest, the data will be removed\nwhen you remove the game, change the device or\rwithdraw the game.",
        "Block to receive the video ads",
        "English",
        "Choose the Language to use in the game.",

        "You can upgrade the mine after you are promoted to Hakim.",
        "You can train the card after you are promoted to Hakim.",
        "You can buy the card with fame after you are promoted to Hakim.",
        "You received the {0} for the attendance!",

        "Left time : / {0}Day/ {0}Hour/ {0}Minute",
        "$1$ {0}",

        "{2:S}&F8& completed &F15&single battle" ,
        "{2:S}&F8& is on&F11& {1:S} winning streak",
        "{2:S}&F8&'s&F15& {3:S}&F8& promoted to&F13& Great General",
        "{2:S}&F8&'s&F15& {3:S}&F8& promoted",
        "{2:S}&F8&'s&F15& {3:S}&F8& finished the&F4& Training({1:D})" ,

        "{2:S}:&F8&\"&F15&{3:S}&F8&\"",
        "{2:S}&F8& got &F12& 5★ {3:S}",

        //어그로 전광판
        "Please enter the message to yell.",

        //건설센터 레벨업
        "Mine upgraded",

        //적장수 공개
        "Show All Info\n{0} Gold",
        "///K///M///G",
        // 서버 점검
        "After {0} minutes, server maintenance will begin.\n(About {1}minutes)",
        // 카드 병종
        "/WAR/MINE/TRN",
    },
    {
        "カード三国志",
        "カード三国志description",
        "ゲームを終了しますか？",
        "サーバーとの接続に失敗したか切断されまし。",
        "サーバーとの接続が切断されました\nしばらくしてからもう一度試してください。",

        "武力:{0},知力:{1},魅力:{2}",
        "武力:{0}\n知力:{1}\n魅力:{2}\n戦闘力:{3}",
        "必要金:{0}",
        "必要名声:{0}",
        "強化可能カード:{0}枚",
        "合成可能カード:{0}枚",
        "鉱山の配置中に販売をすることはできません。",
        "修練中のカードは、強化をすることができません。",
        "販売金額:{0}",
        "本当に販売しますか？",
        "進級経験値({0}％)",
        "最大強化完了",

        "すでに同じ名前のカードが配置されています。",
        "カードの配置は、最大6人です。",
        "- カードをドラッグして移動させることができます。\n- カードの能力値/戦術情報を交互に表示することができます。",

        "修練をすることカード\n存在しません。",
        "同じ等級の材料\nとして使用する\nカードが存在\nしません。",
        "材料カードがありません。",
        "本当に修練をキャンセルしますか？\nキャンセルすると、材料として使用したカードは、\nもう一度返してもらえません。",
        "修練をすぐに完了しますか？",
        "店で修練場を追加購入しますか？",
        "- 修練には、同じ等級のカードと名声、時間がかかります。\n- 修練中のカードは、戦争に出場することはできません。\n- 修練+ 11から修練の初期化ができません。",

        "なし",
        "[勝利の報酬]",
        "本当に購入しますか？",
        "獲得金",
        "獲得経験値",
        "獲得カード",
        "獲得名声",
        "獲得RP",

        "対戦記録はありません。",
        "対戦記録は最大\n{0}個まで保存され、\n最も古い記録から\n削除されます。",
        "等",
        "全",
        "勝",
        "敗",
        "攻撃",
        "防御",

        "相手を検索してください。",
        "検索条件は、君主の階級を優先としており、適切な相手を\n見つけることができない場合は、RPを基準に検索します。",
        "金",
        "名声",
        "マナストーン",
        "空です。",
        "合成は、3枚のカードのみ可能です。",
        "合成は、3枚のカードが必要になります。",
        "強化は、一度に最大8枚まで可能です。",
        "{0}のとき{1}までの強化が制限されます。",
        "進級経験値({0}％)",
        "進級経験値({0}％ - >{1}％)",
        "進級経験値({0}進級)",
        "進級",
        "強化の材料カードを選択してください。",
        "君主名を入力してください。",
        "君主名を入力",
        "君主",
        "君主名",
        "このまま作成しますか？",
        "補償",
        "☆",
        "RP:{0}({1}等)",
        "{0}({1}等)",
        "{0}勝/{1}敗",
        "勝率:{0}％",
        "{0} - {1} - {2}",
        "カードを販売して{0}金を獲得しました。",
        "販売することカードを選択してください。",
        "君主は販売することができません。",
        "カード: {0}, 金額: ",
        "強化材料のカードは、最大8枚です。",
        "合成材料のカードは、最大3枚です。",
        "材料カードが既にいっぱいあります。",
        "材料カードを選択してください。",
        "兵種交換",
        "現在の兵種を除いた残りの2兵種の\n一つにランダムに交換します。",
        "戦術変更をすることことができません。\n内定>部隊の管理のみ可能です。",
        "配置中のカードが存在します。\n配置解除をしてください。",

        "先ほど",
        "分前",
        "時間前",
        "日前",

        "配置中のカードは、兵種変更をすることことが\nできません。配置を解除してください。\nまたは内定>部隊の管理で変更可能です。",
        "配置中のカードは、前述の変更をすることが\nできません。配置を解除してください。\nまたは内定>部隊の管理で変更可能です。",
        "カードの保存領域が不足します。\n最大所持数を拡張しますか？",
        "{0}さんからの攻撃を受けました。\n戦争の記録を確認してください。",
        "カード三国志をプレイしていただきありがとうございます！\n今すぐゲームをダウンロードしたストアにレビューを\n残してくださいマナストーン5個をプレゼントいたします。",
        "[{0}]が{1}獲得しました！",
        "修練場を追加しますか？",
        "カードスロット5枚を追加しますか？",
        "デイリークエスト",
        "既に登録したIDです。\n既存のアカウントと同期しますか？",
        "サーバーの障害です。\nしばらくしてから再試行してください。\n",
        "接続が終了しました。\n\n他の場所で同じアカウントで、\n接続したユーザーがいます。\n",
        "接続が終了しました。\n\nマクロツールの使用が疑われて\n接続を切断します。",
        "接続が終了しました。\n\nサーバーをチェックしています。\nしばらくしてから再試行してください。\n",
        "サーバーをチェックしています。\n{0}分後に接続可能です。\nしばらくしてから再試行してください。\n",
        "ゲーム情報",
        "USER ID:{0}",
        "言語を変更して再実行します。",
        "カード三国志にようこそ。",
        "{0}進級をおめでとうございます！\nこのニュースを友達と共有する！\nギフトに5マナストーンをいたします。",
        "おめでとうございます！\nシングル大戦の{0}のステージを完了しました！\nこのニュースを友達と共有できます！\nギフトに5マナストーンをいたします。",
        "おめでとうございます！\nマルチ対戦では、{0}連勝しました！\nこのニュースを友達と共有できます！\nギフトに5マナストーンをいたします。",
        "ランキングは[縣令\n- 太守][牧 - 王]、\n[丞相 - 皇帝]グループ\nに分けられRPをに基\nづいて決まります。",
        "アカウントが削除されました。\nゲームを再起動します。",
        "本当にアカウントを初期化しますか？\nゲーム内のすべてのデータが削除されます。",
        "ゲームを本当に脱退しますか？\nゲーム内のすべてのデータが削除されます。",
        "ゲームをログアウトしますか？",
        "名前を入力してください",
        "ログアウトをしてゲームを再実行します。",
        "味方総戦闘力{0}",
        "敵総戦闘力{0}",
        "{0}さんに\n招待メッセージを送信しますか？",
        "友達{0}人を招待して補償に\n{0}が支払われました。\n受信箱を確認してください。",
        "バンドのメンバー番号:{0}",
        "[{0}]が「カード三国志」で{1}進級しました。！\nみんなでお祝いしてください〜",
        "[{0}]が「カード三国志」のシングル対戦の{1}のステージを完了しました！\nみんなでお祝いしてください〜",
        "[{0}]が「カード三国志」のマルチ対戦では、{1}連続勝利しました！\nみんなでお祝いしてください〜",
        "{\"title\":\"ゲーム終了\",\"text\":\"ゲームを終了しますか？\",\"cancel\":\"いいえ\",\"ok\":\"はい\"}",
        "{\"title\":\"Error\",\"text\":\"現在、動画広告の受信をブロックしています。\nブロックオプションを無効にして、すぐに広告を見ますか？\",\"cancel\":\"いいえ\",\"ok\":\"はい\"}",
        "初心者保護中",
        "{0}進級することができます。\n{1}名声が必要になります。",
        "報酬カードリスト",
        "バンドアイテムは種類に関係なく、一日最大3回まで購入が可能です。",
        "カジュアルなカード戦略対戦ゲームカード三国志！",
        "あなたの三国時代に招待します。今天下制覇に挑戦してください！",
        "{0}さんがカード三国志のアイテムをギフトとして送られました！下のリンクを介してゲームをインストールすると、千円相当のアイテムを取得することができます！",
        "すでにバンドアイテム(ターン)を購入し、招待ポスティングを上げました。",
        "すでにバンドアイテム(名声)を購入し、招待ポスティングを上げました。",
        "今まで招待した友人(ターン):{0}人\nこれまでに招待した友人(名声):{1}人\n \n残りの招待人数:{2}人\n以下のポスティングまでの残り時間:{3}",
        "総招待人数:{0}人",

        "残り時間:{0}日",
        "残り時間:{0}時間",
        "残り時間:{0}分",
        "残り時間 : {0:00}:{1:00}",

        "鉱山を追加しますか？",
        "鉱山をアップグレードしますか？",
        "本当にアップグレードをキャンセルしますか？\nアップグレードに使用された金は、\nもう一度返してもらえません。",
        "アップグレードをすぐに完了しますか？",
        "カードを無効にしますか？",
        "カードの選択",
        " - 鉱山をタッチして、カードを配置することができます。\n-鉱山に配置したカードの知力と魅力が高いほど、金の獲得量が高くなります。\n-鉱山に配置したカードの戦闘力が高いほど、略奪量が減少します。",
        "採鉱完了",
        "修練の初期化",
        "すべての修練を初期化します。初期化のコスト:金 0",
        "武力修練を初期化します。初期化のコスト:金10,000",
        "知力修練を初期化します。初期化のコスト:金10,000",
        "魅力修練を初期化します。初期化のコスト:金10,000",
        "修練の初期化は、修練レベル10以下でのみ可能です。",
        "修練がされていないカードです。",
        "修練の初期化を本当に続行しますか？",
        "{0} 連勝中/{0} 連敗中",
        "昇級を開始します。\n昇級したカードは、馬弓手階級に戻り、同じ\n階級の一般的なカードよりも3万より高い戦闘力を持つようになります。\n \n昇級の材料と同じ名前のカード一枚が必要です\n材料として使用するカードを選択し、[OK]を押してください。",
        "昇級を開始します。\n昇級したカードは、馬弓手階級に戻り、同じ\n階級の一般的なカードよりも3万より高い戦闘力を持つようになります。\n \n昇級の材料と同じ名前のカード一枚が必要です\n材料として使用することができるカードが存在しません。",
        "名前:{0}({1}☆)",
        "なし,1時間,2時間,3時間,4時間",
        "ご希望の保護時間を選択してください。",
        "ゲーム実行時にチュートリアルを見る。",
        "マナストーンを使用して、次の階級に進級します。\n{0}->{1}",
        "以下のコピーボタンを押すと、カード三国志\nダウンロードurlがクリップボードに保存されます。\nカード三国志を友人に推薦し、友人が、\nコピーされたurlを介してゲームを新たにインストールすると、\n一人あたりのマナストーン5個が支給され、\n新しくインストールした友人は、\n50マナストーンと10,000金を受け取ります。",
        "コピーする",
        "進級",
        "•前のランク:{0}",
        "•今のランク:{0}",
        "前の順位",
        "{0}:{1}",
        "前の順位",
        "{0}さんに\n招待メッセージを送信しますか？\nカカオトークでメッセージを送信します。",
        "第3者の情報提供に同意",
        "第3者の情報提供に同意",
        "カカオ友達ではなく、第3者と対戦時にユーザーの\nカカオニックネームとプロフィール画像が公開されます。\n第三者の情報提供に同意しない場合、\nゲームを利用することができません。退会処理されます。",
        "同意",
        "撤回",
        "カカオ会員番号:{0}",
        "退会すぐにすべてのデータが削除され、\nもう一度回復できません。\n本当にゲームを脱退しますか？",
        "ゲームがインストールされている場合、効果は自動的に適用されます。",
        "武力修練中",
        "知力修練中",
        "魅力修練中",
        "今日は再び見ない",
        "ゲームに必要なリソースをダウンロード中です...\n({0})",
        "ゲストとしてログインすると、ゲームの削除、デバイスの変更および\nゲーム脱退時のデータが削除されることがあります。",
        "動画広告の受信をブロック",
        "日本語",
        "ゲーム内の言語を選択してください。",
        "鉱山のアップグレードは、太守以上からとなります。",
        "カードの修煉は太守以上からとなります。",
        "太守以上から名声を使用して、カードを購入することができます。",
        "出席プレゼントに {0} を頂きました！",
        "残り時間 : / {0}日/ {0}時/ {0}分",
        "$1$ {0}",

        "{2:S}&F8&さんが&F15&シングル戦争を完了",
        "{2:S}&F8&さんが&F15&マルチ対戦で&F11&{1:D}連勝",
        "{2:S}&F8&さんの&F15&{3:S}&F13&大将軍&F15&に昇格",
        "{2:S}&F8&さんの&F15&{3:S}&F4&昇級",
        "{2:S}&F8&さんの&F15&{3:S}&F4&睡蓮({1:D})&F15&を完了",

        "{2:S}:&F8&\"&F15&{3:S}&F8&\"",
        "{2:S}&F8&さんが&F12& 5★ {3:S}&F8& 取得",

        //어그로 전광판
        "叫ぶメッセージを入力してください。",

        //건설센터 레벨업
        "金の採掘のアップグレード",

        //적장수 공개
        "全て情報を表示\n{0} 金",

        "///千/万////億",

        // 서버 점검
        "{0} 分後サーバー 保守が開始されます (約 {1} 分)",
        // 카드 병종
        "/戦争/鉱山/修練",
    },
    {
        "卡牌三国志",
        "卡牌三国志 description",
        "要退出游戏吗？",
        "服务器连接失败或者断开。",
        "服务器连接被断开\n请稍后尝试登入。",

        "武力:{0}, 智力:{1}, 魅力:{2}",
        "武力:{0}\n智力:{1}\n魅力:{2}\n战斗力:{3}",
        "需要金币: {0}",
        "需要名声: {0}",
        "可以强化的卡牌: {0}",
        "可以合成的卡牌: {0}",
        "无法出售部署在矿山的卡牌。",
        "无法强化正在修炼的卡牌。",
        "售价: {0}",
        "确认要出售吗？",
        "晋级经验值({0}%)",
        "已强化为最大等级",

        "已部署相同名称的将领。",
        "最多可部署6名将领。",
        "- 您可以点击并移动卡牌。\n- 点击右侧按钮可以查看卡牌的能力值/战术信息。",

        "没有可以修炼的卡牌。",
        "没有相同等级的\n卡牌可以使用。",
        "没有材料卡牌。",
        "确定取消修炼吗？\n如果取消修炼不会退还用于材料的卡牌。",
        "要立即完成修炼吗？",
        "你需要在商店购买额外的修炼场吗？",
        "- 修炼时需要相同等级的卡片、名声和时间。\n- 修炼中的卡牌不能出战。\n- 从+11开始不能初始化修炼。",

        "没有",
        "[胜利奖励]",
        "您确定要购买吗？",
        "获得金币",
        "获得经验值",
        "获得卡牌",
        "获得名声",
        "获得RP",

        "没有对战记录",
        "最多保存\n{0}个对战记录。\n从最久的记录开始删除。",
        "名",
        "战",
        "胜",
        "败",
        "攻击",
        "防御",

        "请寻找对手",
        "优先寻找相同君主等级的对手没有时以RP为准。",
        "金币",
        "名声",
        "能量石",
        "没有。",
        "只能合成3张卡牌。",
        "合成需要3张卡牌。",
        "每次最多可以强化8张卡牌。",
        "{0}到{1}的强化将被限制。",
        "晋级经验值({0}%)",
        "晋级经验值({0}%->{1}%)",
        "晋级经验值({0} 晋级)",
        "晋级",
        "请选择用于强化的卡牌。",
        "请输入君主名。",
        "输入君主名",
        "君主",
        "君主名",
        "您确认生成吗？",
        "奖励",
        "☆",
        "RP:{0}({1}名)",
        "{0}({1}名)",
        "{0}胜/{1}败",
        "胜率:{0}%",
        "{0}-{1}-{2}",
        "出售卡牌获得{0}金币。",
        "请选择出售的卡牌。",
        "无法出售君主卡牌。",
        "卡牌: {0}, 售价: ",
        "用于强化的卡牌最多为8张。",
        "用于合成的卡牌最多为3张。",
        "材料卡牌已满。",
        "请选择材料卡牌。",
        "改变兵种",
        "除现在兵种剩下的\n两种兵种中随机改变一种兵种。",
        "无法变更战术。\n只能在内政>部队管理中变更。",
        "存在已经部署的卡牌。\n请解除配置。",

        "刚刚",
        "分钟前",
        "时间之前",
        "日之前",

        "无法改变部署中的卡牌的兵种。\n请解除部署。\n或者可以在内政>部队管理中进行变更。",
        "无法改变部署中的卡牌的战术。\n请取消部署。\n或者可以在内政>部队管理中进行变更。",
        "卡牌槽已满。\n您是要购买额外的卡牌槽？",
        "受到{0}的攻击\n请查看战争记录。",
        "非常感谢下载卡牌三国志!\n在APP商店留下您宝贵的评语\n我们将会赠送5个Elroro。",
        "[{0}]获得{1}!",
        "您想添加训练场吗？",
        "您要购买5个卡牌槽吗？",
        "每日任务",
        "已经注册的ID。\n确定要与现在的账号同步吗?",
        "服务器错误。\n请稍后再试。\n",
        "连接被终止。\n\n该账号在其他端口连接。\n",
        "连接被终止。\n\n怀疑使用非法插件断开连接。",
        "连接被终止。\n\n维护服务器。\n请稍后尝试连接。\n",
        "正在维护服务器。\n{0}分以后可以连接。\n请稍后尝试连接。\n",
        "游戏信息",
        "USER ID:{0}",
        "因更改系统语言重新启动游戏。",
        "欢迎来到卡牌三国志。",
        "{0}恭喜晋级！如果与朋友分享将赠送5Elroro。",
        "恭喜！\n完成单人模式{0}关!\n如果与朋友分享将赠送5Elroro。",
        "恭喜！\n在多人对战中完成{0}连胜！\n如果与朋友分享将赠送5Elroro。",
        "排名分为[县令-太守]\n[牧-王][丞相-皇帝]\n三个等级以RP为准分类。",
        "账号被删除。\n重新开始游戏。",
        "您确定要初始化账号信息吗？\n将会删除游戏内所有数据。",
        "您确定要退出游戏吗？?\n将会删除游戏内所有数据。",
        "您要登出游戏吗？",
        "请输入名字",
        "登出游戏重新启动游戏。",
        "友军总战斗力{0}",
        "敌人总战斗力{0}",
        "给{0}发送邀请吗?",
        "作为邀请{0}朋友的奖励赠送{0}。\n请确认邮箱。",
        "BAND会员号: {0}",
        "[{0}]在'卡牌三国志'里晋级为{1}！\n大家一起来祝贺吧～",
        "[{0}]在'卡牌三国志'里完胜单人对战{1}关！\n大家一起来祝贺吧~",
        "[{0}]在'卡牌三国志'多人对战中完成{1}连胜！\n大家一起来祝贺吧～",
        "{\"title\":\"结束游戏\",\"text\":\"您要确定结束游戏吗?\",\"cancel\":\"否\",\"ok\":\"是\"}",
        "{\"title\":\"Error\",\"text\":\"在广告接收机模块里。\n用选项解除块吗？\",\"cancel\":\"否\",\"ok\":\"是\"}",
        "初学者保护",
        "{0}现在可以晋级。\n晋级需要{1}名声。",
        "奖励卡牌目录",
        "밴드 아이템은 종류와 관계 없이 하루 최대 세 번까지 구매가 가능합니다.",
        "轻松愉快的卡牌战略对战卡牌三国志！",
        "邀请各位来到三国世界来制霸天下乱世吧！",
        "{0}给您赠送了卡牌三国志的道具！轻戳下面的链接下载游戏可以获得价值1万元的游戏道具！",
        "이미 밴드 아이템(턴)을 구매하고 초대 포스팅을 올리셨습니다.",
        "이미 밴드 아이템(명성)을 구매하고 초대 포스팅을 올리셨습니다.",
        "지금까지 초대한 친구(턴):{0}명\n지금까지 초대한 친구(명성):{1}명\n\n남은 초대 가능 인원:{2}명\n다음 포스팅까지 남은 시간:{3}",
        "총 초대 인원:{0}명",

        "剩余时间: {0}日",
        "剩余时间: {0}时间",
        "剩余时间: {0}分",
        "剩余时间: {0:00}:{1:00}",

        "追加矿山吗？",
        "要矿山升级吗？",
        "确认要取消升级吗?\n不能退还升级时使用的金币。",
        "要立即完成升级吗？",
        "要解除卡牌吗？",
        "选择卡牌",
        " - 点击矿山可以配置卡牌。\n-配置在矿山的卡牌智力和魅力越高获得的金币也就越多。\n-配置在矿上的卡牌武力越高被掠夺的金币也就越少。",
        "采矿完毕",
        "初始化修炼",
        "使所有的修炼初始化。初始化不消耗费用。",
        "使武力修炼初始化。初始化的费用：金币10000",
        "使智力修炼初始化。初始化的费用：金币10000",
        "使魅力修炼初始化。初始化的费用：金币10000",
        "只能在修炼等级10以下时可以初始化修炼。",
        "没有被修炼的卡牌。",
        "确认要进行修炼初始化吗？",
        "{0} 连胜中/{0} 连败中",
        "开始晋级。\n晋级的卡牌会变为马弓手级别比相同级别的一般卡牌高3个战斗力。\n\n作为晋级的的材料需要一张名字一样的卡牌。\n请选择作为材料的卡牌点击确认。",
        "开始晋级。\n晋级的卡牌会变为马弓手级别比相同级别的一般卡牌高3个战斗力。\n\n作为晋级的的材料需要一张名字一样的卡牌。\n没有可以作为材料的卡牌。",
        "名字:{0}({1}☆)",
        "没有,1小时,2小时,3小时,4小时",
        "请选择希望的保护时间。",
        "游戏运行时观看教程。",
        "使用Elroro晋升到下一级别。\n{0} -> {1}",
        "复制下面卡牌三国志的链接保存到粘贴板。\n给好友推荐卡牌三国志\n如果通过链接下载每一个还有赠送您5个Elroro\n好友获得50个Elroro和10000金币作为奖励。",
        "复制",
        "晋级",
        "•前的排名: {0}",
        "•本的排名: {0}",
        "•前的排名目录",
        "{0} : {1}",
        "前的排名目录",
        "给{0}发送邀请信息吗?\n用Kakao发送信息。",
        "同意给第三者提供情报",
        "同意给第三者提供情报",
        "与不是KAKAO好友的第三者进行对战时提供KAKAO姓名和照片。\n如果不同意给第三者提供情报将无法进行游戏。",
        "同意",
        "撤回",
        "Kakao会员号码: {0}",
        "退出同时将会删除所有游戏记录并且不能恢复。\n确定要退出游戏吗？",

        "如果游戏已经安装将自动适用效果。",
        "武力修炼中",
        "智力修炼中",
        "魅力修炼中",

        "今天不再观看",
        "正下载游戏需要的资源...\n({0})",
        "以游客身份登入游戏删除游戏、账号变更和退出游戏时将会删除游戏资料。",
        "停止接受视频广告",
        "中文(简体)",
        "请选择游戏语言。",

        "升级矿山需要太守职级。",
        "卡牌修炼需要太守职级。",
        "用名声购买卡牌需要太守职级。",
        "获得{0}登录奖励。",

        "剩余时间: / {0}日/ {0}时间/ {0}分",
        "$1$ {0}",

        "{2:S}&F8&完成了所有&F15&单人对战&F8&关卡",
        "{2:S}&F8&在多人对战中获得&F11&{1:D}连胜",
        "{2:S}&F8&的&F15&{3:S}&F8&晋级为&F13&大将军",
        "{2:S}&F8&的&F15&{3:S}&F8&成功&F4&晋升了",
        "{2:S}&F8&的&F15&{3:S}&F4&修炼({1:D})&F8&已完成",

        "{2:S}:&F8&\"&F15&{3:S}&F8&\"",
        "{2:S}&F8&得到了&F12& 5★ {3:S}",

        //어그로 전광판
        "请输入要喊的消息。",

        //건설센터 레벨업
        "黄金矿山升级",

        //적장수 공개
        "查看所有信息\n{0} 金",

        "///千/万////亿",

        // 서버 점검
        "{0} 分钟后服务器维护将开始。（关于 {1} 分钟）",
        // 카드 병종
        "/战争/矿山/修炼",
    },
    {
        "卡牌三國志",
        "卡牌三國志 description",
        "要退出遊戲嗎？",
        "服務器連接失敗或者斷開。",
        "服務器連接被斷開\n請稍後嘗試登入。",

        "武力:{0}, 智力:{1}, 魅力:{2}",
        "武力:{0}\n智力:{1}\n魅力:{2}\n戰鬥力:{3}",
        "需要金幣: {0}",
        "需要名聲: {0}",
        "可以強化的卡牌: {0}",
        "可以合成的卡牌: {0}",
        "無法出售部署在礦山的卡牌。",
        "無法強化正在修煉的卡牌。",
        "售價: {0}",
        "確認要出售嗎？",
        "晉級經驗值({0}%)",
        "已強化爲最大等級",

        "已部署相同名稱的將領。",
        "最多可部署6名將領。",
        "- 您可以點擊並移動卡牌。\n- 點擊右側按鈕可以查看卡牌的能力值/戰術信息。",

        "沒有可以修煉的卡牌。",
        "沒有相同等級的\n卡牌可以使用。",
        "沒有材料卡牌。",
        "確定取消修煉嗎？\n如果取消修煉不會退還用于材料的卡牌。",
        "要立即完成修煉嗎？",
        "你需要在商店購買額外的修煉場嗎？",
        "- 修煉時需要相同等級的卡片、名聲和時間。\n- 修煉中的卡牌不能出戰。\n- 從+11開始不能初始化修煉。",

        "沒有",
        "[勝利獎勵]",
        "您確定要購買嗎？",
        "獲得金幣",
        "獲得經驗值",
        "獲得卡牌",
        "獲得名聲",
        "獲得RP",

        "沒有對戰記錄",
        "最多保存\n{0}個對戰記錄。\n從最久的記錄開始刪除。",
        "名",
        "戰",
        "勝",
        "敗",
        "攻擊",
        "防禦",

        "請尋找對手",
        "優先尋找相同君主等級的對手沒有時以RP爲准。",
        "金幣",
        "名聲",
        "能量石",
        "沒有。",
        "只能合成3張卡牌。",
        "合成需要3張卡牌。",
        "每次最多可以強化8張卡牌。",
        "{0}到{1}的強化將被限制。",
        "晉級經驗值({0}%)",
        "晉級經驗值({0}%->{1}%)",
        "晉級經驗值({0} 晉級)",
        "晉級",
        "請選擇用于強化的卡牌。",
        "請輸入君主名。",
        "輸入君主名",
        "君主",
        "君主名",
        "您確認生成嗎？",
        "獎勵",
        "☆",
        "RP:{0}({1}名)",
        "{0}({1}名)",
        "{0}勝/{1}敗",
        "勝率:{0}%",
        "{0}-{1}-{2}",
        "出售卡牌獲得{0}金幣。",
        "請選擇出售的卡牌。",
        "無法出售君主卡牌。",
        "卡牌: {0}, 售價: ",
        "用于強化的卡牌最多爲8張。",
        "用于合成的卡牌最多爲3張。",
        "材料卡牌已滿。",
        "請選擇材料卡牌。",
        "改變兵種",
        "除現在兵種剩下的\n兩種兵種中隨機改變一種兵種。",
        "無法變更戰術。\n只能在內政>部隊管理中變更。",
        "存在已經部署的卡牌。\n請解除配置。",

        "剛剛",
        "分鍾前",
        "時間之前",
        "日之前",

        "無法改變部署中的卡牌的兵種。\n請解除部署。\n或者可以在內政>部隊管理中進行變更。",
        "無法改變部署中的卡牌的戰術。\n請取消部署。\n或者可以在內政>部隊管理中進行變更。",
        "卡牌槽已滿。\n您是要購買額外的卡牌槽？",
        "受到{0}的攻擊\n請查看戰爭記錄。",
        "非常感謝下載卡牌三國志!\n在APP商店留下您寶貴的評語\n我們將會贈送5個Elroro。",
        "[{0}]獲得{1}!",
        "您想添加訓練場嗎？",
        "您要購買5個卡牌槽嗎？",
        "每日任務",
        "已經注冊的ID。\n確定要與現在的賬號同步嗎?",
        "服務器錯誤。\n請稍後再試。\n",
        "連接被終止。\n\n該賬號在其他端口連接。\n",
        "連接被終止。\n\n懷疑使用非法插件斷開連接。",
        "連接被終止。\n\n維護服務器。\n請稍後嘗試連接。\n",
        "正在維護服務器。\n{0}分以後可以連接。\n請稍後嘗試連接。\n",
        "遊戲信息",
        "USER ID:{0}",
        "因更改系統語言重新啓動遊戲。",
        "歡迎來到卡牌三國志。",
        "{0}恭喜晉級！如果與朋友分享將贈送5Elroro。",
        "恭喜！\n完成單人模式{0}關!\n如果與朋友分享將贈送5Elroro。",
        "恭喜！\n在多人對戰中完成{0}連勝！\n如果與朋友分享將贈送5Elroro。",
        "排名分爲[縣令-太守]\n[牧-王][丞相-皇帝]\n三個等級以RP爲准分類。",
        "賬號被刪除。\n重新開始遊戲。",
        "您確定要初始化賬號信息嗎？\n將會刪除遊戲內所有數據。",
        "您確定要退出遊戲嗎？?\n將會刪除遊戲內所有數據。",
        "您要登出遊戲嗎？",
        "請輸入名字",
        "登出遊戲重新啓動遊戲。",
        "友軍總戰鬥力{0}",
        "敵人總戰鬥力{0}",
        "給{0}發送邀請嗎?",
        "作爲邀請{0}朋友的獎勵贈送{0}。\n請確認郵箱。",
        "BAND會員號: {0}",
        "[{0}]在'卡牌三國志'裏晉級爲{1}！\n大家一起來祝賀吧～",
        "[{0}]在'卡牌三國志'裏完勝單人對戰{1}關！\n大家一起來祝賀吧~",
        "[{0}]在'卡牌三國志'多人對戰中完成{1}連勝！\n大家一起來祝賀吧～",
        "{\"title\":\"結束遊戲\",\"text\":\"您要確定結束遊戲嗎?\",\"cancel\":\"否\",\"ok\":\"是\"}",
        "{\"title\":\"Error\",\"text\":\"在廣告接收機模塊裏。\n用選項解除塊嗎？\",\"cancel\":\"否\",\"ok\":\"是\"}",
        "初學者保護",
        "{0}現在可以晉級。\n晉級需要{1}名聲。",
        "獎勵卡牌目錄",
        "밴드 아이템은 종류와 관계 없이 하루 최대 세 번까지 구매가 가능합니다.",
        "輕松愉快的卡牌戰略對戰卡牌三國志！",
        "邀請各位來到三國世界來制霸天下亂世吧！",
        "{0}給您贈送了卡牌三國志的道具！輕戳下面的鏈接下載遊戲可以獲得價值1萬元的遊戲道具！",
        "이미 밴드 아이템(턴)을 구매하고 초대 포스팅을 올리셨습니다.",
        "이미 밴드 아이템(명성)을 구매하고 초대 포스팅을 올리셨습니다.",
        "지금까지 초대한 친구(턴):{0}명\n지금까지 초대한 친구(명성):{1}명\n\n남은 초대 가능 인원:{2}명\n다음 포스팅까지 남은 시간:{3}",
        "총 초대 인원:{0}명",

        "剩余時間: {0}日",
        "剩余時間: {0}時間",
        "剩余時間: {0}分",
        "剩余時間: {0:00}:{1:00}",

        "追加礦山嗎？",
        "要礦山升級嗎？",
        "確認要取消升級嗎?\n不能退還升級時使用的金幣。",
        "要立即完成升級嗎？",
        "要解除卡牌嗎？",
        "選擇卡牌",
        " - 點擊礦山可以配置卡牌。\n-配置在礦山的卡牌智力和魅力越高獲得的金幣也就越多。\n-配置在礦上的卡牌武力越高被掠奪的金幣也就越少。",
        "采礦完畢",
        "初始化修煉",
        "使所有的修煉初始化。初始化不消耗費用。",
        "使武力修煉初始化。初始化的費用：金幣10000",
        "使智力修煉初始化。初始化的費用：金幣10000",
        "使魅力修煉初始化。初始化的費用：金幣10000",
        "只能在修煉等級10以下時可以初始化修煉。",
        "沒有被修煉的卡牌。",
        "確認要進行修煉初始化嗎？",
        "{0} 連勝中/{0} 連敗中",
        "開始晉級。\n晉級的卡牌會變爲馬弓手級別比相同級別的一般卡牌高3個戰鬥力。\n\n作爲晉級的的材料需要一張名字一樣的卡牌。\n請選擇作爲材料的卡牌點擊確認。",
        "開始晉級。\n晉級的卡牌會變爲馬弓手級別比相同級別的一般卡牌高3個戰鬥力。\n\n作爲晉級的的材料需要一張名字一樣的卡牌。\n沒有可以作爲材料的卡牌。",
        "名字:{0}({1}☆)",
        "沒有,1小時,2小時,3小時,4小時",
        "請選擇希望的保護時間。",
        "遊戲運行時觀看教程。",
        "使用Elroro晉升到下一級別。\n{0} -> {1}",
        "複制下面卡牌三國志的鏈接保存到粘貼板。\n給好友推薦卡牌三國志\n如果通過鏈接下載每一個還有贈送您5個Elroro\n好友獲得50個Elroro和10000金幣作爲獎勵。",
        "複制",
        "晉級",
        "•前的排名: {0}",
        "•本的排名: {0}",
        "前的排名目錄",
        "{0} : {1}",
        "前的排名目錄",
        "給{0}發送邀請信息嗎?\n用Kakao發送信息。",
        "同意給第三者提供情報",
        "同意給第三者提供情報",
        "與不是KAKAO好友的第三者進行對戰時提供KAKAO姓名和照片。\n如果不同意給第三者提供情報將無法進行遊戲。",
        "同意",
        "撤回",
        "Kakao會員號碼: {0}",
        "退出同時將會刪除所有遊戲記錄並且不能恢複。\n確定要退出遊戲嗎？",

        "如果遊戲已經安裝將自動適用效果。",
        "武力修煉中",
        "智力修煉中",
        "魅力修煉中",

        "今天不再觀看",
        "正下載遊戲需要的資源...\n({0})",
        "以遊客身份登入遊戲刪除遊戲、賬號變更和退出遊戲時將會刪除遊戲資料。",
        "停止接受視頻廣告",
        "中文(繁體)",
        "請選擇遊戲語言。",

        "升級礦山需要太守職級。",
        "卡牌修煉需要太守職級。",
        "用名聲購買卡牌需要太守職級。",
        "獲得{0}登錄獎勵。",

        "剩余時間: / {0}日/ {0}時間/ {0}分",
        "$1$ {0}",

        "{2:S}&F8&完成了所有&F15&單人對戰&F8&關卡",
        "{2:S}&F8&在多人對戰中獲得&F11&{1:D}連勝",
        "{2:S}&F8&的&F15&{3:S}&F8&晉級為&F13&大將軍",
        "{2:S}&F8&的&F15&{3:S}&F8&成功&F4&晉升了",
        "{2:S}&F8&的&F15&{3:S}&F4&修煉({1:D})&F8&已完成",

        "{2:S}:&F8&\"&F15&{3:S}&F8&\"",
        "{2:S}&F8&得到了&F12& 5★ {3:S}",

        //어그로 전광판
        "請輸入要喊的消息。",

        //건설센터 레벨업
        "黃金礦山升級",

        //적장수 공개
        "查看所有信息\n{0} 金",

        "///千/萬////億",

        // 서버 점검
        "{0} 分鐘後伺服器維護將開始。（關於 {1} 分鐘）",
        // 카드 병종
        "/戰爭/礦山/修煉",
    },
    };

    /// <summary>
    /// Uses the same five-language row order as txtRes, with five ruler columns. Column k holds the
    /// same ruler in every row, so strRulerName[1, 2] is "Cao Cao".
    /// </summary>
    public static string[,] strRulerName = {
        {
            "유비",
            "원소",
            "조조",
            "손권",
            "동탁",
        },
        {
            "Liu Bei",
            "Yuan Shao",
            "Cao Cao",
            "Sun Quan",
            "Dong Zhuo",
        },
        {
            "劉備",
            "袁紹",
            "曹操",
            "孫権",
            "董卓"
        },
        {
            "刘备",
            "袁绍",
            "曹操",
            "孙权",
            "董卓"
        },
        {
            "劉備",
            "袁紹",
            "曹操",
            "孫權",
            "董卓"
        },
    };
    /// <summary>
    /// One-dimensional and English only. Its five entries are the initials of the English row of
    /// strRulerName, in the same order, so index 2 gives "CC".
    /// </summary>
    public static string[] strRulerShortName_en = { 
        "LB", 
        "YS", 
        "CC", 
        "SQ", 
        "DZ" 
    };

    /// <summary>
    /// Five language rows by twenty tactic columns, 0 to 19, in the same row order as txtRes.
    /// Column 0 is the no-tactic entry in every row. Any column added must go into all five rows at
    /// the same position, or the compiler rejects the uneven initializer.
    /// </summary>
    public static string[,] txtTactics = {
        {
            "없음",
            "낙뢰",
            "화계",
            "수계",
            "야습",
            "유인",
            "일기",
            "매복",
            "혼란",
            "욕설",
            "직궁",
            "간파",
            "강행",
            "사기",
            "칩거",
            "돌격",
            "허병",
            "고육",
            "천변",
            "대갈",
        },
        {
            "NAN",
            "Lightning",
            "Scorch",
            "Flood",
            "Raid",
            "Lure",
            "1-on-1",
            "Ambush",
            "Chaos",
            "Curses",
            "Snipe",
            "Detection",
            "Enforcement",
            "Morale",
            "Seclusion",
            "Charge",
            "Puppets",
            "Sabotage",
            "Shaman",
            "Roar",
        },
        {
            "なし",
            "落雷",
            "火計",
            "水計",
            "夜襲",
            "誘引",
            "一騎",
            "埋伏",
            "混亂",
            "辱說",
            "直弓",
            "看破",
            "强行",
            "士氣",
            "蟄居",
            "突擊",
            "虛兵",
            "苦肉",
            "天變",
            "大喝",
        },
        {
            "无",
            "落雷",
            "火计",
            "水计",
            "夜袭",
            "诱引",
            "一骑",
            "埋伏",
            "混乱",
            "辱说",
            "直弓",
            "看破",
            "强行",
            "士气",
            "蛰居",
            "突击",
            "虚兵",
            "苦肉",
            "天变",
            "大喝",
        },
        {
            "無",
            "落雷",
            "火計",
            "水計",
            "夜襲",
            "誘引",
            "一騎",
            "埋伏",
            "混亂",
            "辱說",
            "直弓",
            "看破",
            "強行",
            "士氣",
            "蟄居",
            "突擊",
            "虛兵",
            "苦肉",
            "天變",
            "大喝",
        },
    };
}
