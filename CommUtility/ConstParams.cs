using Microsoft.Win32;

namespace CommUtility
{
    //定义静态常用参数
    public sealed class ConstParams
    {
        //COM端口默认名称
        public const string COM_DEFAULT_FORNAME = "COM";
        //标准的时间格式
        public const string SHORT_TIME_FORMAT = "yyyy-MM-dd";
        //注册表中串口查询默认
        public const string DEVICE_REGEDIT_POSTION = "HARDWARE\\DEVICEMAP\\SERIALCOMM\\";
        //加密机设备默认波特率
        public const int DEVICE_DEFAULT_RATE = 57600;
        //注册服务器地址
        public const string SERVER_SERVICE_URLDRESS = "http://service.example:10000/skp900/Register.aspx";
        //算法服务器地址
        public const string AUTHORITHM_SERIVCE_URLDRESS = "http://service.example:10000/skp900/AlgorithHelper.aspx";
        //通用型默认密钥串
        public const string GENERAL_MDNUM_STRING = "YOUR_GENERAL_KEY";  //为空的话使用默认值
        //随机数中可选字符数组
        public const string RANDOM_CHARGER_ARRY = "0123456789abcdef";
        //服务器链接常用参数
        public static readonly string[] SERVER_CONNECT_PARAMS = new string[]{"SendRequest"};
        //算法服务器链接常用参数
        public static readonly string[] AUTHORM_SERIVCE_PARAMS = new string[]{ "SeedRequestMode" };
    }
}
