/*
 * Data holder for one product, filled column by column by GoodsDAO.getProductInfo and read by
 * GoodsDAO.addGoods. Prices and dates are kept as strings and become Money or DateTime values only
 * when bound to SQL parameters. Hit and Tag are filled when a product is loaded but never
 * inserted, while IsCommend is inserted but never loaded.
 */
namespace web.Code
{
	/// <summary>
	///	 该类将给商品专用  
	/// </summary>
	public class GoodsVO
	{
		private int goodsId;
		private int subCategoryId;
		private string goodsName;
		private string imgUrl;
		/// <summary>
		/// Text form of the price. addGoods binds it to a Money parameter, so it has to be numeric
		/// text.
		/// </summary>
		private string price;
		private string droped_Price;
		private string description;
		/// <summary>
		/// Holds whatever text the reader produced on load; on insert it is bound to a DateTime
		/// parameter.
		/// </summary>
		private string addDate;
		private int hit;
		/// <summary>
		/// Bound by addGoods as a 1-character Char value, so any longer text is cut to its first
		/// character.
		/// </summary>
		private string isCommend;
		private string tag;
		
		public GoodsVO()
		{
		}

		/// <summary>
		/// 商品编号
		/// </summary>
		public int GoodsId
		{
			set { goodsId = value; }
			get { return goodsId; }
		}

		/// <summary>
		/// 商品所属的子分类编号
		/// </summary>
		public int SubCategoryId
		{
			set { subCategoryId = value; }
			get { return subCategoryId; }
		}

		/// <summary>
		/// 商品的名称
		/// </summary>
		public string GoodsName
		{
			set { goodsName = value; }
			get { return goodsName; }
		}

		/// <summary>
		/// 该商品的图片的地址
		/// </summary>
		public string ImgUrl
		{
			set { imgUrl = value; }
			get { return imgUrl; }
		}

		/// <summary>
		/// 商品的市场价格
		/// </summary>
		public string Price
		{
			set { price = value; }
			get { return price; }
		}

		/// <summary>
		/// 商品的降价格格
		/// </summary>
		public string Droped_Price
		{
			set { droped_Price = value; }
			get { return droped_Price; }
		}

		/// <summary>
		/// 对该商品的描述信息
		/// </summary>
		public string Description
		{
			set { description = value; }
			get { return description; }
		}

		/// <summary>
		/// 添加的日期
		/// </summary>
		public string AddDate
		{
			set { addDate = value; }
			get { return addDate; }
		}

		/// <summary>
		/// 点击率
		/// </summary>
		public int Hit
		{
			set { hit = value; }
			get { return hit; }
		}

		/// <summary>
		/// 是否是推荐商品
		/// </summary>
		public string IsCommend
		{
			set { isCommend = value; }
			get { return isCommend; }
		}

		/// <summary>
		/// 商品的标签
		/// </summary>
		public string Tag
		{
			set { tag = value; }
			get { return tag; }
		}
	}//GoodsVO
}
