/*
 * Records a game launch. The constructor reads the game, node and launch details, and any of them
 * may be null. It fills the name, launch mode, path flags and the base game and node references.
 */
using elvitro.NetService.Model;

namespace elvitro.PelteLio.Model
{
    public class BIGameStart : BIObBase
    {
        public string game_name { get; set; }

        public BIGameStartSatusType start_situation { get; set; }

        public BIGameStartType start_type { get; set; }

        public bool is_local_path { get; set; }

        public bool is_default_path { get; set; }

        public string start_path { get; set; }

        public bool is_local_install { get; set; }
        public GameNodeInfo current_node { get; set; }

        public BIGameStart(OPGameInfo gameInfo,GameNodeInfo nodeInfo, GameStartInfo gameStartInfo,BIGameStartSatusType start_situation, bool is_local_install)
        {
            int.TryParse(gameInfo?.ID, out int game_id);
             
            current_node=nodeInfo;
            // game_id is 0 when the ID is null or non-numeric, so bIGame.ID is then "0".
            bIGame = new BIGame() { ID = game_id.ToString() };
            bINode = new BINode() { ID = nodeInfo == null ? "" : nodeInfo.ID.ToString() };
            game_name = gameInfo?.Name;
            
            this.start_situation = start_situation;

            // A null gameStartInfo, or an IsInternalGameStart that is not true, gives
            // external_start.
            start_type = gameStartInfo?.IsInternalGameStart == true ? BIGameStartType.internal_start : BIGameStartType.external_start;

            is_local_path = gameStartInfo?.IsLocalPath ?? false;
            is_default_path = gameStartInfo?.IsDefaultPath ?? false;
            start_path = gameStartInfo?.StartPath;
            // True when the caller says so or when the start info reports a local path. A null
            // gameStartInfo leaves only the argument.
            this.is_local_install = is_local_install || (gameStartInfo?.IsLocalPath??false);
        }
    }
}
