/*
 * Groups the purchasable plan lists returned by the plan query, each a list of SetMealItem entries
 * under its own JSON key.
 */
using System.Collections.Generic;

namespace com.sytelor
{
	public class SetMealDictItem : ItemModel
	{
		public List<SetMealItem> store_grade;	// VIP级别列表
		public List<SetMealItem> tryout_time;	// 体验账号有效期限列表
		public List<SetMealItem> upgrade_grade;	// 各级别升级支付套餐列表
		public List<SetMealItem> buy_seller;	// 购买售楼系统列表
		public List<SetMealItem> buy_pano;		// 购买全景VR列表
		public List<SetMealItem> buy_maintain;	// 购买年度系统维护列表
	}
}
