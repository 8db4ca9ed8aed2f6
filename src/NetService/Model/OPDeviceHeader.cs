namespace elvitro.NetService.Model
{
    /// <summary>
    /// Device and app values sent, as Base64 JSON, in the device-user header of every request.
    /// </summary>
    public class OPDeviceHeader
    {
        public int chid { get; set; }
        public string vn { get; set; }
        public int rid { get; set; }
        public int vc { get; set; }
        public string product { get; set; }
        public int productId { get; set; }
        public string chidname { get; set; }
        public string scchidname { get; set; }
        public string ochid { get; set; }
        public string deviceId { get; set; }
        public string subchid { get; set; }
        public string apiPublicFlag { get; set; }
    }
}
