/*
 * Checks that, while the game is offline, a request with a local answer gets that answer from
 * LocalStorage, relayed to the lobby, and that no offline dialog shows. Each test runs the game,
 * sends one request through NetworkController and collects what it relays. Dispose cleans the game
 * up after each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENVIVIA;
using Xunit;

namespace Game.Tests
{
    /// <summary>Offline by design: NetworkProxy answers a request with its Offline method, else the offline dialog.</summary>
    public class NetworkProxyTests : IDisposable
    {
        public void Dispose() { GameStart.Clean(); }

        /// <summary>The responses relayed to the lobby while sending that request (a few frames).</summary>
        static List<IMessage> Relayed(GameHost host, IMessage request)
        {
            var relayed = new List<IMessage>();
            NetworkController controller = NetworkController.instance;
            var relay = controller.OnRelayLobby;
            // Puts in a collector in place of the lobby relay, then puts the previous handler
            // back, so later code gets the game's own relay again.
            controller.OnRelayLobby = messages => relayed.AddRange(messages);
            controller.HttpAsyncCall(request);
            // Three frames give the request time to be answered and relayed before the handler is
            // put back.
            host.Command("frames 3");
            controller.OnRelayLobby = relay;
            return relayed;
        }

        [Fact]
        public void ARequestWithAnOfflineMethodIsAnsweredFromLocalStorage()
        {
            var host = GameStart.Run(GameStart.NewRoot());
            LocalStorage.instance.LoadUserConfig(777);
            // The 2 passed here is the value the assertion below expects as the medals of
            // levelPlayInfo[1].
            LocalStorage.instance.changeStage(1, 2, 5000);

            List<IMessage> relayed = Relayed(host, new REQ_UserStageLobbyInfo_v244());

            Assert.Equal(2, relayed.OfType<RES_UserStageLobbyInfo_v244>().Single().levelPlayInfo[1].nMedals);
            Assert.Equal(999, relayed.OfType<RES_V190_AssetSync>().Single().heart);
            Assert.False(PopupManager.instance.IsPopupShown<LPCommonDialog>());
            host.Quit();
        }
    }
}
