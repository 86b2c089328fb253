// 各文件引用、但没有类型的命名空间
namespace Task { }
namespace com.sytelor.util { }
namespace com.sytelor.panorama.utils { }
namespace com.sytelor.panorama.web.module { }
namespace com.sytelor.panorama.web.pages { }
namespace com.sytelor.HttpRequestManageer { }
