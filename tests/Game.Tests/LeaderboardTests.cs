/*
 * Plays the game in-process through Play against a TestServer, with each player's data folder
 * pointing the three leaderboard addresses at that server. The checks cover logging in from the
 * song list, closing the board back to the HUD, posting a finished run's score, and an address
 * where nothing listens. Player data is read straight from PlayerDataService.Instance, which holds
 * the state of the player last started.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Issue 10: the leaderboard through the host, against the server stand-in (stubs/Server) started on a
    /// free loopback port; each player's data folder points the game's addresses at it.
    /// </summary>
    public class LeaderboardTests
    {
        [Fact]
        public void SongListLoginShowsRankingAndHideBringsHudBack()
        {
            // After login, the new player should head the board at rank 1, with score 0, level Lv
            // 0 and the name the game saved in PlayerDataService.
            Play.Start(Player(new TestServer().Url));
            Assert.Contains("lbLoginHint", Play.Do("call songItem_0 OnClickLeaderBoard", "show"));
            var board = Play.Do("call LeaderBoard OnLogin", "wait 2", "show");
            Assert.False(string.IsNullOrEmpty(PlayerDataService.Instance.GetPlayerData().FacebookName));
            Assert.Contains("topTMP: 1\nnameTMP: " + PlayerDataService.Instance.GetPlayerData().FacebookName + "\nscoreTMP: 0\nlevelTMP: Lv 0", board);
            Assert.Contains("topTxt: 1", board);
            var hud = Play.Do("call LeaderBoard OnHide", "wait 1", "show");
            Assert.Contains("lbLife: 10", hud);
            // Shown again with the stored id: the old rows are gone, only the new one is listed.
            var again = Play.Do("call songItem_0 OnClickLeaderBoard", "wait 2", "show");
            Assert.Single(Regex.Matches(again, "topTxt: "));
        }

        [Fact]
        public void ResultPostsRunScoreAndRanksSecondPlayer()
        {
            var url = new TestServer().Url;
            Play.Start(Player(url));
            PlayToResult();
            // The first player posts a finished run, so the server holds one row before the second
            // player arrives.
            Play.Do("call ResultCtrl OnClickLeaderBoard", "call LeaderBoard OnLogin", "wait 2");

            // A fresh data folder has no device_id file, so the game makes a new id and the server
            // sees a second player.
            Play.Start(Player(url));
            Play.Do("call songItem_0 OnClickLeaderBoard", "call LeaderBoard OnLogin", "wait 2", "call LeaderBoard OnHide");
            // The score comes from the result screen's "Score: N" text, so the board must show
            // that number among its two rows.
            var score = Regex.Match(PlayToResult(), "Score: (\\d+)").Groups[1].Value;
            var board = Play.Do("call ResultCtrl OnClickLeaderBoard", "wait 2", "show");
            Assert.Contains("scoreTMP: " + score + "\n", board);
            Assert.Equal(2, Regex.Matches(board, "topTxt: ").Count);
        }

        [Fact]
        public void UnreachableServerLogsWarningAndKeepsLoading()
        {
            // No server is started on this port, so every leaderboard request fails.
            Play.Start(Player("http://127.0.0.1:" + TestServer.FreePort() + "/"));
            string screen = null;
            var log = Play.Log(() => screen = Play.Do("call songItem_0 OnClickLeaderBoard", "call LeaderBoard OnLogin", "wait 2", "show"));
            Assert.Contains("Warning: Request Finished with Error!", log);
            // After the failed request the board still shows its title and the Loading... label.
            Assert.Contains("titleTMP: First Steps\nlbLoading: Loading...", screen);
        }

        static string PlayToResult()
        {
            return Play.Do("call songItem_0 OnClicked", "wait 4", "call ResultCtrl StartGame", "wait 20", "show");
        }

        // A new data folder with the leaderboard addresses at url.
        static string Player(string url)
        {
            // The url is joined to each path by plain concatenation, so it has to end in "/", as
            // every caller's url does.
            return Play.NewData(("LoginLeaderBoardUrl", url + "login"), ("UpdateUserDataUrl", url + "updateUserData"),
                ("GetEachSongRankingUrl", url + "getEachSongRanking"));
        }
    }
}
