namespace com.sytelor
{
    public enum DownloadState
    {
        /// <summary>
        /// None is zero, so an unset state reads as not downloaded.
        /// </summary>
        None,//未下载
        Cache,//已下载
        NonCache,//非缓存
    }
}
