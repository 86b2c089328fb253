using UnityEngine;

using LitJson;



namespace com.sytelor
{
    /// <summary>获取接口列表</summary>
    public class InterfacesResponseModel : ResponseModel
    {
        /// <summary>
        /// Each field holds the address of one server endpoint, and the field names must match the
        /// JSON keys for mapping to fill them.
        /// </summary>
        public string check_update; //1.2.获取app更新接口
        public string token; //2.1.获取令牌接口
        public string visitor_tryout; //2.2.游客试用接口
        public string log_out; //2.6.登出接口
        public string room_type; //2.8.房间类型接口
        public string house_type; //2.9.户型接口
        public string mobile_phone_check; //2.10.手机验证接口
        public string verification_code; //2.11.获取验证码接口
        public string username_check; //2.12.验证昵称的唯一性接口
        public string email_check; //2.13.验证邮箱的 唯一性接口
        public string register_save; //2.14.注册接口
        public string verification_code_check; //2.15.验证验证码的正确性接口
        public string news_fine_category; //2.16.获取精选新闻分类接口
        public string news_fine_list; //2.17.获取精选新闻列表接口
        public string news_help_category; //2.18.获取精助手新闻分类接口
        public string news_help_list; //2.19.获取精选助手列表接口
        public string store_info; //2.20.获取店铺资料接口
        public string store_poster; //2.21.获取店铺海报接口
        public string goods_category; //2.22.获取货品分类接口
        public string goods_list; //2.23.获取货品列表接口
        public string guest_list; //2.24.获取客户列表接口
        public string guest_add; //2.25.添加客户接口
        public string guest_edit; //2.26.编辑客户接口
        public string guest_delete; //2.27.删除客户接口
        public string guest_tryout; //2.28.客户试用接口
        public string guest_set_status; //2.29.关闭/开启客户试用接口
        public string resources_official; //2.30.获取官方资源接口
        public string resources_user; //2.31.获取自建资源接口
        public string quotation_list; //2.32.获取报价单列表接口
        public string quotation_add; //2.33.提交报价单接口
        public string panorama_count; //2.34.获取全景数量接口
        public string panorama_list; //2.35.获取全景列表接口
        public string panorama_title; //2.36.编辑全景标题接口
        public string panorama_add; //2.37.新建全景接口
        public string panorama_delete; //2.38.删除全景接口
        public string pave_scheme_number; //2.39.铺装方案编号分配接口
        public string pave_scheme_list; //2.40.获取铺装方案列表接口
        public string pave_scheme_add; //2.41.上传铺装方案接口
        public string analysis_product; //2.42.商品统计表点击上报接口
        public string analysis_scene; //2.43.场景统计表点击上报接口
        public string analysis_login; //2.44.登录统计表点击上报接口
        public string goods_favorite; //2.45.获取货品收藏记录接口
        public string goods_favorite_add; //2.46.商品添加至收藏列表接口
        public string goods_favorite_delete; //2.47.商品从收藏夹移除接口
        /// <summary>
        /// No field is mapped for 2.48, so any such key in the reply is not stored here.
        /// </summary>
        public string room_scene_list; //2.49.房间3D场景列表接口
        public string house_scene_list; //2.50.户型3D场景列表接口
        public string house_city; //2.51.城市列表接口
        public string house_real_estate; //2.52.楼盘列表接口
        public string product_type; //2.53.商品类型组合接口
        public string paving_type; //2.54.铺装类型组合接口
        /// <summary>
        /// No field is mapped for 2.55.
        /// </summary>
        public string password_reset; //2.56.登录密码重置接口
        public string library_style_list; //2.57.风格类型列表接口
        public string library_style_case_list; //2.58.风格类型案例列表接口
        public string library_space_list; //2.59.空间类型列表接口
        public string library_space_case_list; //2.60.空间类型案例列表接口
        public string style_type; //2.61.风格类型组合接口
        public string official_contact_info; //2.62.获取官方联系方式接口
        public string order_list; //2.63.获取定制统计列表接口
        public string goods_category_add; //2.64.增加产品目录接口
        public string goods_category_edit; //2.65.修改产品目录接口
        public string goods_count; //2.66.获取货品总数接口
        public string goods_name_check; //2.67.货名重复性检查接口
        public string goods_add; //2.68.新建货品接口
        public string store_info_edit; //2.69.编辑店铺资料接口
        public string store_seller_list; //2.70.获取售货员列表接口
        public string store_seller_check; //2.71.售货员验证接口
        public string store_seller_add; //2.72.新建售货员接口
        public string store_seller_edit; //2.73.修改售货员接口
        public string store_area_list; //2.74.获取产品区域接口
        public string goods_effect_list; //2.75.获取贴图列表接口
        public string store_experience_list; //2.76.获取体验店列表接口
        public string agreement; //2.77.软件隐私协议权限接口
        public string room_accessory; //2.78.空间配件库组合接口
        public string experience_login; //2.79.小程序体验店登录接口
        public string experience_log_out; //2.80.体验店登出接口
        public string hotspot_list; //2.81.获取热点列表接口
        public string hotspot_add; //2.82.新建热点接口
        public string hotspot_delete; //2.83.删除热点接口
        public string store_seller_delete; //2.84.删除售货员接口
        public string check_series; //2.85.检查设备序列码是否改变接口
        public string igetui_record; //2.86.个推记录接口
        public string gap_color_list; //2.87.压缝颜色列表接口
        public string location_record; //2.88.位置记录接口
        public string order_add; //2.89.新建定制订单接口
        public string order_edit_success; //2.90.编辑订单接口-成功
        public string paving_category; //2.91.铺装商品目录组合接口
        /// <summary>
        /// No field is mapped for 2.92.
        /// </summary>
        public string server_time; //2.93.获取服务器时间接口
        public string set_meal; //2.94.获取会员套餐信息接口
        public string sub_account; //2.95.子账号功能接口
        public string order_status_edit; //2.96.定制单状态修改接口
        public string goods_file_count; //2.97.获取文件总数接口
        public string store_experience; //2.98.获取小程序体验店实例接口
        public string pave_scheme_is_failure; //2.99.获取方案是否失效接口
        /// <summary>
        /// Fields left unset after mapping stay null, so callers must check an endpoint before
        /// using it.
        /// </summary>
        public string scene_card_category; //3.1.场景拼多多分类接口
        public string scene_card_list; //3.2.场景拼多多价目表接口

        public InterfacesResponseModel() { }
    } //end model
}
