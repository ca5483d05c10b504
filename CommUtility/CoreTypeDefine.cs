namespace CommUtility
{
    //加密机注册激活返回类型
    public enum ActiveErrorType
    {
        SUCCESS = 0,  //激活成功
        OPENCOMERROR = 1,  //连接串口失败
        CONNECTMACHERROR = 2,  //连接加密机失败
        LOGINMACHINEERROR = 3,  //登录加密机失败
        LOGINSERVERERROR = 4,  //登录服务器失败
        NOMATCHMAREQUEST = 5,  //没有生成该型号加密机的记录,无此型号的注册信息
        LASTTIMEMORE = 6,  //上次加密机的采集时间大于服务器的时间,极异常
        NONEEDACTIVE = 7,  //不满足激活时间,无需进行激活操作
        SERVERNOCONN = 8,  //服务器无法连接
        SERVERMSGERROR = 9, //服务器反馈信息无法识别,解析错误
        ACTIVECODEERROR = 10,  //激活码验证错误,激活码无效
        MAKESUREERROR = 11, //验证机器失败
        CONNECTSERVERFAILED = 12,  //链路验证失败
        EXCEPERROR = 13,  //激活过程中由于用户跳出的异常
    }

    //客户端操作类型定义
    public enum ClientOperType
    {
        PROCESSOPER = 0, //流程中的文本
        BTNENABLE = 1,  //按钮的使能
        READCOMBOX = 2,  //获取当前组合框中的选项
    }

    //请求码类型
    public enum RequestCodeType
    {
        MACHTHREEHEADER = 1,  //0000开头
        MACHIFOURHEASER = 2,  //FFFF开头
    }

    //注册表中键索引值
    public enum ENUM_HOSTREG_ROOTKEY
    {
        HKEY_CLASSES_ROOT,
        HKEY_CURRENT_USER,
        HKEY_LOCAL_MACHINE,
        HKEY_USERS,
        HKEY_CURRENT_CONFIG,
        HKEY_PERFORMANCE_DATA,
        HKEY_DYN_DATA,
    };
}
