namespace elvitro.NetService.Model
{
    /// <summary>
    /// How a game was started.
    /// </summary>
    public class GameStartInfo
    {
        public bool IsInternalGameStart { get; set; }

        public bool IsLocalPath { get; set; }

        public bool IsDefaultPath { get; set; }

        public string StartPath { get; set; }
    }
}
