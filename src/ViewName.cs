//视图显示列表需要显示的视图名字之类 /*唯一指定特定场景下界面的名称*/
public enum ViewName : int
{
    /// <summary>
    /// None is 0 and the default. Later values follow declaration order, so inserting or moving a
    /// member renumbers every one after it.
    /// </summary>
    None,//Null,
    ViewExchange,    //视图切换界面
    /// <summary>
    /// MainView and My_Login carry the same login note but are separate values.
    /// </summary>
    MainView,//登录界面
    // 场景
    RecommendSceneView,//推荐场景界面
    SceneCardCoverView,//场景卡片封面界面
    // 产品
    ProductView,//产品界面 
    // 设计
    Design,//设计界面
    // 下单车
    OrderCar,    //下单车界面
    //我的
    My,//我的界面
    SearchPanel,//搜索界面
    GetVerificationCode,//获取验证码界面
    ConfirmVerificationCode,//输入验证码界面
    My_RegisterPerfectInfo,//完善信息界面
    My_Login,//登录界面
    My_Personal,//个人中心
    My_ShopList,//购买记录
    My_BuyService,//购买服务
    My_BuyPackage,//升级体验包
    My_BuyTryout,//购买展位
    My_BuyPostionSubaccount,//购买展位
    My_BuyRenew,//续费
    My_BuyRecord,//购买记录
    My_SetShopInfo,//设置商店资料
    My_SubaccountInfo,//展位资料    
    My_AddSubaccount,//添加展位
    ChangePassword,//修改密码
    GALNENEX_Terms,//眯住保协议
    My_BuySuccess,//购买成功
    My_BuyTransferAccounts,//购买转账
    My_ShopSet,//商店资料
    My_SubaccountList,//展位列表
    //设置
    ProductDetails,//产品详细页面
    About,  //关于我们
    Calculator,    //计算器
    SceneDownload, // 下载场景
    help,   //帮助
    Found,  //发现
    MyDesign,  //我的设计
    Set,    //设置
    Language,//语言设置
    scene,//场景界面
    ShareView,//分享界面
    // 客户
    GuestDetails,//客户详细
    Guest,//客户
    GuestAdd,//添加客户
    QuotationView,// 报价界面
    QuotationGuest,// 报价客户选择界面
    // 计算器
    MiniCalculatorPanel,
    BigPicturePreview,//查看大图片
    VR,//VR模式
    FullShotPreview, // 全视图预览界面

    AddProduct,     //添加产品
    PromptView,
    ShareTo_PrintQRCode, // 分享到打印店显示打印二维码
    ShareTo_ShowQRCode, // 分享到演示二维码 
    SceneCardView,      // 场景卡片界面
};
