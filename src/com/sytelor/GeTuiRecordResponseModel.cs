/*
 * Response model that sets isWriteToCache to false after the base constructor runs.
 */
namespace com.sytelor
{
	public class GeTuiRecordResponseModel : ResponseModel
    {
        public GeTuiRecordResponseModel() : base() { 
            this.isWriteToCache = false;
        }
	}
}
