///<summary>
/// 视图类型 创建对应的视图对象
/// </summary>
public enum Ipad_ViewName
{
    /// <summary>
    /// CoverView sits first, so it is the zero value and the default of an unset field, not None.
    /// Numbers are implicit, so inserting a member shifts every later value.
    /// </summary>
    CoverView,// 封面
    None,//Null
    AboutView,// 关于我们
    AddGuestView,  // 添加客人
    BuyFullViewPosView,// 购买全景定位
    BuyRecordView,// 购买记录
    BuyServiceView,// 购买出单服务
    BuySubaccountView,// 购买展位
    DesignView, // 设计
    DownloadedSceneView, //已下载场景
    ExperienceStoreView, // 体验中的门店
    FindView,   // 发现
    FinishRegisteredPanel, // 注册完善资料
    GetVerificationCodePanel,// 获取验证码
    GuestInfoView, // 客人信息
    HalfBgPanel, // 半透明窗格（模态）
    HelpView, // 帮助中心
    InputVerificationCodePanel, // 输入验证码
    LoginView, // 登录
    MainMenuPanel, // 头部菜单
    MyGuestView, // 客户列表
    PersonalCenterView, // 个人中心
    ProdDetailsView, // 产品详情
    ProductView,  // 产品
    RecommendSceneView, // 场景
    RegisteredPanel,  // 注册
    RenewalView, // 续费
    RestPasswordPanel, // 重置密码
    SceneView,
    SearchPanel, // 搜索
    SearchPanel_Ipad, // ipad搜索
    SetView, // 设置
    ShopInfoView, // 门店资料
    TastePackageView, // 升级体验包
    UIRoot, // 根节点
    VIPPackageView, // 升级vip
    CartView,  // 购物车
    My, // 我的
    StoreSetView, // 门店管理
    StoreInfoView, // 门店资料c
    SubAccountView, // 展位
    SubAccountInfoView, // 展位资料
    SubAccountAddView, // 添加展位
    MyDesignView, // 我的设计
    FullshotView,
    ShareView, // 分享
    CalculatorView,// 计算器
    BigPicturePreview, // 效果图
    AddProduct,//添加商品
    Prompt_AddProd, // 产品操作提示
    Prompt_MainMenu, // 头部操作提示
    Prompt_General, // 通用操作提示
    Prompt_Subaccount,// 展位操作提示
    Prompt_MainAccount,// 主账号操作提示 七年版
    Prompt_Tourist, // 游客操作提示
    Prompt_Design, // 设计操作提示
    SceneCardCoverView, // 场景卡片 封面
    sceneCardView, // 场景卡片
};
///<summary>
///搜索类型
/// </summary>
public enum SearchType
{
    /// <summary>
    /// Phone is zero, the default when no search type is set.
    /// </summary>
    Phone,
    Ipad,
    Ipad1,
};
///<summary>
///分享类型
/// </summary>
public enum ShareType
{
    /// <summary>
    /// share is zero and therefore the default; save is 1.
    /// </summary>
    share,
    save
};
