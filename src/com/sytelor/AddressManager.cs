/*
 * Connects the app to native Android and iOS features: the photo album, location, payment and
 * Bluetooth printers. Public request methods check Application.platform. On Android they call a
 * method on the current activity through AndroidJavaClass and AndroidJavaObject, on iPhone they
 * call an IOS-prefixed method, and other platforms make no native call. Replies come back through
 * the public string handlers. These parse the text, update deviceName, deviceAddress and the
 * shared device list, and notify listeners through the curPrinter, printerListAction and GetPhoto
 * delegates. The list holds at most one entry per address, and StartConnect and
 * StopConnectPrinterDevice empty it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;// action
using LitJson;// 解析JSON格式数据
using com.sytelor;

namespace com.sytelor
{
    public class AddressManager : Singleton<AddressManager>
    {
        /// <summary>
        /// Pairs are (name, address). Every lookup below matches on the address in Value, so two
        /// printers with the same name but different addresses are both kept.
        /// </summary>
        public List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>(); //设备信息，名称和地址
        /// <summary>
        /// Holds the last raw state string handed to setBluetoothStatus.
        /// </summary>
        private string blueState;//蓝牙状态
        private string printstate;//打印机状态

        /// <summary>
        /// Set by both the Android and the iOS current-device handlers, then passed to curPrinter
        /// together with deviceAddress.
        /// </summary>
        public string deviceName;//当前设备名称
        public string deviceAddress;//当前设备地址

        /// <summary>
        /// Receivers get the loaded texture plus its width and height, read from the texture
        /// itself.
        /// </summary>
        public Action<Texture2D, int, int> GetPhoto;// 相册委托， 回调图片
        public Action<string, string> curPrinter;//设备委托，更新当前设备信息
        /// <summary>
        /// Receives the whole device list, not just the new entry, after each search result.
        /// </summary>
        public Action<List<KeyValuePair<string, string>>> printerListAction;//搜索附近的打印机列表

        private void Start()
        {


        }

        private void Update()
        {

        }

        private void OnDestroy()
        {
            // Unity calls this method when the object is destroyed, so the Singleton base
            // OnDestroy runs only through this explicit call.
            base.OnDestroy();
        }

        /// <summary>
        /// 打开相册
        /// </summary>
        public static void OpenAlbum()
        {
            // Reaches the running Android activity through UnityPlayer.currentActivity. The using
            // blocks release both Java references once the call returns.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    obj.Call("_OpenPhotoAlbum");
                    // This log only shows that Call returned without throwing; it says nothing
                    // about whether a photo was picked.
                    Debug.Log("打开成功");
                }
            }
        }

        /// <summary>
        /// 选择相册
        /// </summary>
        private IEnumerator SetPhotoAlbum(string url)
        {
            string path = "file:///" + url;//获取文件路径
                                           //加载图片
            using (WWW www = new WWW(path))
            {
                // Yielding the WWW suspends the coroutine until loading ends, so texture is read
                // only after that.
                yield return www;
                if (null == www)
                {
                    Debug.Log("www is null");
                    yield break;
                }
                if (null != www.texture)
                {
                    //将图片赋给Texture2D tex
                    Texture2D tex = www.texture;

                    //回调
                    if (GetPhoto != null)
                    {
                        GetPhoto(tex, tex.width, tex.height);
                    }
                    else
                    {
                        Debug.Log("回调委托是空的");
                    }
                }
                else
                {
                    Debug.Log("texture2d is null");
                }
            }
        }

        #region Address
        /// <summary>
        /// 开启定位服务
        /// </summary>
        public void GetLocation()
        {
            // Only Android and iPhone start location; every other platform returns without doing
            // anything.
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidUtility.OnStartLocation();
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                IOSStartAddress();
            }
        }
        #endregion

        #region pay
        /// <summary>
        /// 请求支付相关订单信息
        /// </summary>
        public void GetPayOrderInfo()
        {
            // Windows builds leave before the order check, so they never see the select-an-order
            // prompt.
            if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                return;
            }
            if (AppConfig.CurrentOrderItem == null)
            {
                PopupManager.Prompt("请先选择订单再来支付!");
                return;
            }

            // Brand payments stop here with a prompt. Every other pay way goes on to the native
            // call.
            var payWay = AppConfig.CurrentOrderItem.GetPayWay();
            if (payWay == PayWay.Brand)
            {
                PopupManager.Prompt("该功能正在开发，敬请期待！");
                return;
            }

            string id = AppConfig.CurrentOrderItem.order_number;
            string subject = AppConfig.CurrentOrderItem.GetContent();
            int money = AppConfig.CurrentOrderItem.GetPayPrice();
            int way = 0;
            // way is 1 for WXPay and 2 for any other pay way, the same numbering noted on
            // IOSStartPay.
            if (payWay == PayWay.WXPay)
                way = 1;
            else
                way = 2;

            if (Application.platform == RuntimePlatform.Android)
            {
                // Android and iOS take the same four values in a different order: Android puts
                // subject before money, and iOS puts money before subject.
                AndroidUtility.AndroidPay(id, subject, money, way);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                IOSStartPay(id, money, subject, way);
            }
        }

        #endregion

        #region printer

        /// <summary>
        ///  开启打印机
        /// </summary>
        public void StartOpenPrinter()
        {
            // Blanks the shown printer before connecting, so the old device is not displayed
            // meanwhile. curPrinter must already be assigned, because invoking a null delegate
            // throws.
            curPrinter(string.Empty, string.Empty);
            if (Application.platform == RuntimePlatform.Android)
            {
                // Initialisation comes before the Bluetooth check. When setBluetoothStatus later
                // receives 0, it opens the system Bluetooth settings.
                StartConnect();
                IsOpenBluetooth();
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                IOSStartSearchConnect();
            }
        }

        /// <summary>
        /// 搜索附近设备
        /// </summary>
        public void SearchPrinterDevice()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // Besides starting the search, this schedules its own stop after 10 seconds.
                StartSearchPrintfDevice();
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {

            }
        }

        /// <summary>
        /// 连接设备
        /// </summary>
        /// <param name="name"></param>
        /// <param name="address"></param>
        public void SelectPrinterDevice(string name, string address)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                ConnectPrintfDevice(name, address);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                IOSSelectDevice(name, address);
            }
        }
        /// <summary>
        /// 开始打印订单信息
        /// </summary>
        public void StartPrint(string url, string title, string count)
        {
            if (Application.platform == RuntimePlatform.Android)
            {


                StartPrintf(url, title, count);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // iOS takes the copy count as an int. Int32.Parse throws FormatException for text
                // like "two" and OverflowException above int range. Android passes the string on
                // unchanged.
                IOSStartPrint(url, title, Int32.Parse(count));
            }
        }

        /// <summary>
        /// 关闭打印机
        /// </summary>
        public void StopConnectPrinterDevice()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                DisConnectPrintfDevice();
                // Both platforms empty the device list after stopping, so the next search starts
                // from nothing.
                list.Clear();
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                IOSStopSearchConnect();
                list.Clear();
            }
        }

        /// <summary>
        /// Texture2d转换为Base64字符串
        /// </summary>
        /// <param name="tex2D">Tex2 d.</param>
        /// <returns></returns>
        public string ImageToBase64(Texture2D tex2D)
        {
            // Quality 100 is the highest JPG setting, and the texture has to be readable to
            // encode. Base64 turns each 3 bytes into 4 characters, so a 30,000-byte JPG becomes a
            // 40,000-character string.
            byte[] imagebytes = tex2D.EncodeToJPG(100);
            string base64Str = System.Convert.ToBase64String(imagebytes);
            return base64Str;
        }


        /// <summary>
        /// 初始化打印机
        /// </summary>
        public void StartConnect()
        {
            // The list is emptied before the activity initialises the printer, so entries from an
            // earlier session are gone before any new device is reported.
            list.Clear();
            Debug.Log("初始化打印机, 并尝试连接上一次默认的打印机设备");
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity");
            obj.Call("_InitPrintf");
        }

        /// <summary>
        /// 断开打印机连接
        /// </summary>
        public void DisConnectPrintfDevice()
        {
            Debug.Log("主动断开连接");
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity");
            obj.Call("_DisConnectPrintfDevice");
        }


        /// <summary>
        /// 是否开启蓝牙
        /// </summary>
        public void IsOpenBluetooth()
        {
            Debug.Log("判断是否开启蓝牙，初始化之后调用");
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity");
            obj.Call("_IsOpenBluetooth");
        }

        /// <summary>
        /// 开始打印
        /// </summary>
        public void StartPrintf(string url, string content, string cont)
        {
            Debug.Log("开始打印");
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity");
            obj.Call("_StartPrintf", url, content, cont);
        }

        /// <summary>
        /// 设置蓝牙开关
        /// </summary>
        public void OpenBuletoothSetting()
        {
            Debug.Log("开启蓝牙设置");
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity");
            obj.Call("_OpenBuletoothSetting");
        }

        /// <summary>
        /// 搜索附近设备
        /// </summary>
        public void StartSearchPrintfDevice()
        {
            Debug.Log("开始搜索附近打印设备");
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity");
            obj.Call("_StartSearchPrintfDevice");
            //搜索10秒后结束
            Invoke("StopSearchBlueTooth", 10);
        }

        /// <summary>
        /// 停止搜索附近设备
        /// </summary>
        public void StopSearchBlueTooth()
        {
            Debug.Log("停止搜索附近打印设备");
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity");
            obj.Call("_StopSearchBlueTooth");
        }

        /// <summary>
        /// 选择设备连接
        /// </summary>
        public void ConnectPrintfDevice(string name, string address)
        {
            Debug.Log("开始连接目标打印设备");
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity");
            obj.Call("_ConnectPrintfDevice", name, address);
        }

        /// <summary>
        /// 获取打印机连接状态回调
        /// </summary>
        public void setPrintfConnectStatus(string value)
        {
            Debug.Log("打印机连接状态:" + value);
            printstate = value;
            // Only 0, 1 and 2 produce a log message. Any other value is still stored in
            // printstate.
            switch (printstate)
            {
                case "0":
                    Debug.Log("没有连接打印机");
                    break;
                case "1":
                    Debug.Log("打印机连接成功");
                    break;
                case "2":
                    Debug.Log("正在连接打印机,请稍后...");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 获取已配对的目标设备
        /// </summary>
        /// <param name="value"></param>
        public void setCurrentConnectPrintfDevice(string value)
        {
            // value is "name,address". For example, "P1,AA:BB" gives deviceName P1 and
            // deviceAddress AA:BB.
            string[] msg = value.Split(',');
            Debug.Log("设备名称:" + msg[0]);
            Debug.Log("设备地址:" + msg[1]);
            deviceName = msg[0];
            deviceAddress = msg[1];
            // Listeners are notified before the duplicate check, so they update even when the
            // device is already listed. This path does not call printerListAction.
            curPrinter(deviceName, deviceAddress);
            // List.Find returns default(KeyValuePair) when nothing matches, and its Value is null.
            // A non-null Value therefore means the address is already listed.
            var result = list.Find((item) => { return item.Value.Equals(msg[1]); }).Value;
            if (result != null)
            {
                return;
            }
            list.Add(new KeyValuePair<string, string>(msg[0], msg[1]));
        }

        /// <summary>
        /// 获取蓝牙是否打开回调
        /// </summary>
        public void setBluetoothStatus(string value)
        {
            Debug.Log("setBluetoothStatus:" + value);
            blueState = value;
            switch (blueState)
            {
                case "0": //蓝牙未开启
                    // State 0 opens the Bluetooth settings through the activity. States 1 to 3 and
                    // unknown values are only stored.
                    OpenBuletoothSetting();
                    break;
                case "1": //蓝牙已开启
                    break;
                case "2": //蓝牙连接成功
                    break;
                case "3": //正在连接蓝牙
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 获取新搜索到的设备
        /// </summary>
        public void setNewBluetoothDevice(string value)
        {
            Debug.Log("蓝牙搜索到的设备:" + value);
            // LitJson maps the JSON keys name and address onto PrintBase. For example,
            // {"name":"P1","address":"AA"} gives name P1 and address AA.
            PrintBase json = JsonMapper.ToObject<PrintBase>(value);
            var result = list.Find((item) => { return item.Value.Equals(json.address); }).Value;
            if (result == null)
            {
                list.Add(new KeyValuePair<string, string>(json.name, json.address));
            }
            // Called even when the device was already present, so listeners always receive the
            // same shared list object.
            printerListAction(list);
        }
        #endregion

        #region ios
        public void IOSStartSearchConnect()
        {
            Debug.Log("开始搜索，页面启动时候开始");
        }

        public void IOSStopSearchConnect()
        {
            Debug.Log("关闭搜索，页面关闭时候开始");
        }

        public void IOSSelectDevice(string name, string address)
        {
            Debug.Log("请求连接设备:" + name + "," + address);
        }


        /// <summary>
        /// 开始打印 出来需要打印的内容，打印title
        /// </summary>
        public void IOSStartPrint(string url, string content, int count)
        {
            Debug.Log("开始打印二维码");
        }
        #endregion

        #region ios Printer 回调函数
        /// <summary>
        /// ios 搜索到设备, 连接设备的回调
        /// </summary>
        /// <param name="value"></param>
        public void IOSPrintDeviceCallback(string value)
        {
            Debug.Log("搜索设备回调:" + value);
            if (string.IsNullOrEmpty(value))
            {
                Debug.Log("搜索设备回调数据是空的");
                return;
            }
            // iOS separates name and address with '+' where Android uses ','. For example, "P1+AA"
            // gives name P1 and address AA.
            string[] msg = value.Split('+');
            var result = list.Find((item) => { return item.Value.Equals(msg[1]); }).Value;
            if (result == null)
            {
                list.Add(new KeyValuePair<string, string>(msg[0], msg[1]));
            }
            printerListAction(list);
        }

        /// <summary>
        ///当前设备信息,显示在界面上
        /// </summary>
        /// <param name="value"></param>
        public void IOSCurrentDeviceInfoCallback(string value)
        {
            Debug.Log("当前连接设备的信息回调:" + value);
            if (string.IsNullOrEmpty(value))
            {
                Debug.Log("当前连接设备的信息是空的");
                return;
            }
            // Same steps as the Android handler: store the device, notify curPrinter before the
            // duplicate check, then add the device only if its address is new.
            string[] msg = value.Split('+');
            deviceName = msg[0];
            deviceAddress = msg[1];
            curPrinter(deviceName, deviceAddress);
            var result = list.Find((item) => { return item.Value.Equals(msg[1]); }).Value;
            if (result != null)
            {
                return;
            }
            list.Add(new KeyValuePair<string, string>(msg[0], msg[1]));
        }
        #endregion

        #region ios address 回调函数
        public void AddressCallback(string value)
        {
            Debug.Log("AddressCallback:" + value);
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            // netWorkInfo is read below whenever error_code is 161, so the JSON needs that object
            // in that case.
            AddressBase address = JsonMapper.ToObject<AddressBase>(value);
            Debug.Log("AddressBase:" + address);
            // Any error_code other than 161 drops the result without updating the location.
            if (address.error_code != 161)
                return;
            // Province and city are joined with no separator. For example, province "A" and city
            // "B" give "AB", and that string goes to AnalysisLocation.
            var r = address.netWorkInfo.province.ToString() + address.netWorkInfo.city.ToString();
            Debug.Log("addressMabager 1");
            com.sytelor.ModelInfo.AnalysisLocation(null, r);
            // The location time is recorded only after a 161 result has been passed on.
            LoginInfo.RecordLocationTime();
            Debug.Log("address manager 2");
        }
        #endregion

        #region android pay
        public void AndroidPayCallback(string state)
        {
            // The bare strings WX and ali are ignored. Only '+'-separated messages continue.
            if (state == "WX" || state == "ali")
            {
                return;
            }
            // The expected shape is state+tips+trade number. For example, "true+ok+N1" gives state
            // true and trade number N1. A state other than true reads only the first two fields.
            string[] m_string = state.Split('+');
            string pay_state = m_string[0];
            string m_tips = m_string[1];
            if (pay_state.Equals("true"))
            {
                string m_out_trade_no = m_string[2];
                string pay_code = AppConfig.CurrentOrderItem.pay_code;
                string payment_code = string.Empty;
                // pay_code chooses the success code passed on: wxpay gives SUCCESS, alipay gives
                // TRADE_SUCCESS, and any other code leaves it empty.
                if (pay_code.Equals("wxpay"))
                {
                    payment_code = "SUCCESS";
                }
                else if (pay_code.Equals("alipay"))
                {
                    payment_code = "TRADE_SUCCESS";
                }
                ModelInfo.GetPayOrderResult(true, m_out_trade_no, payment_code);//after get order_number check order result
            }
            else
            {
                ModelInfo.GetPayOrderResult(false, null, null);//after get order_number check order result
            }
        }
        #endregion

        /// <summary>
        ///  ios 打开相册
        /// </summary>
        public void OpenIOSPhoto()
        {

        }

        /// <summary>
        /// ios图片回调
        /// </summary>
        /// <param name="value"></param>
        public void GetIOSPhoto(string value)
        {
        }

        /// <summary>
        /// base64字符串转换texture2d
        /// </summary>
        /// <returns>The texter2d.</returns>
        /// <param name="Base64STR">Base64 st.</param>
        Texture2D Base64ToTexter2d(string Base64STR)
        {
            // LoadImage replaces the 1000x1000 starting size with the decoded image's own size.
            // FromBase64String throws FormatException on text that is not valid Base64.
            Texture2D t_texture = new Texture2D(1000, 1000);
            var t_bytes = System.Convert.FromBase64String(Base64STR);
            t_texture.LoadImage(t_bytes);
            return t_texture;
        }


        #region ios address
        public void IOSStartAddress()
        {
        }

        public void IOSStopAddress()
        {
        }

        public void IOSGetAddress()
        {
        }

        public void IOSAddressCallback(string value)
        {
        }

        #endregion

        #region ios pay
        //微信-1，支付宝-2
        public void IOSStartPay(string id, int money, string subject, int way)
        {

        }

        public void IOSPayCallback(string value)
        {

        }

        #endregion
    }

    /// <summary>
    /// 定位专用数据格式
    /// </summary>
    public class AddressBase
    {
        //关闭定位[101]无效socket[102]网络断开[103]网络不可用[162]缓存获取失败[505]无有效AK[500]请求有误[404]数据有误
        public int error_code { get; set; }
        public string time { get; set; }
        public double latitude { get; set; }
        public double lontitude { get; set; }
        public float radius { get; set; }
        public float direction { get; set; }
        /// <summary>
        /// AddressCallback reads province and city from this object.
        /// </summary>
        public Content netWorkInfo { get; set; }
    }
    /// <summary>
    /// Address parts nested in AddressBase.netWorkInfo. LitJson fills them by property name, so
    /// renaming a property stops its JSON key from filling it.
    /// </summary>
    public class Content
    {
        public string address { get; set; }
        public string province { get; set; }
        public string city { get; set; }
        public string city_code { get; set; }
        public string district { get; set; }
        public string street { get; set; }
        public string street_number { get; set; }
    }

    public class AddressForQueryIPFromBaidu
    {
        public string address { get; set; }
        public AddressContent content { get; set; }
        public int status { get; set; }
    }

    public class AddressContent
    {
        public string address { get; set; }
        public Address_Detail address_Detail { get; set; }
        public Point point { get; set; }
    }

    public class Address_Detail
    {
        public string city { get; set; }
        public string city_Code { get; set; }
        public string district { get; set; }
        public string province { get; set; }
        public string street { get; set; }
        public string street_Number { get; set; }
    }

    /// <summary>
    /// Both coordinates are kept as strings, not numbers.
    /// </summary>
    public class Point
    {
        public string x { get; set; }
        public string y { get; set; }
    }

    /// <summary>
    /// Print base. 打印设备数据格式
    /// </summary>
    public class PrintBase
    {
        /// <summary>
        /// Filled from JSON by setNewBluetoothDevice. address is the key used for duplicate checks
        /// in the device list.
        /// </summary>
        public string name { get; set; }
        public string address { get; set; }
    }
}
