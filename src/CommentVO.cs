/*
 * Plain data holder for one comment, filled by callers and passed to CommentDAO.AddComment. That
 * method copies TopNewsId, GoodsId, InformationId, Content, UserName and AddTime into insert
 * parameters and never reads CommentId.
 */
namespace web.Code
{
	/// <summary>
	/// 客户购物评论的数据实体类
	/// </summary>
	public class CommentVO
	{
		private int commentId;
		private int goodsId;
		private int topNewsId ;
		private int informationId ;
		private string content ;
		private string userName ;
		/// <summary>
		/// Kept as a string; it becomes a DateTime only when AddComment binds it to a DateTime
		/// parameter.
		/// </summary>
		private string addTime;

		public CommentVO()
		{
		}

		/// <summary>
		/// 评论的编号
		/// </summary>
		public int CommentId
		{
			get{return commentId;}
			set{commentId = value;}
		}

		/// <summary>
		/// 头条新闻的编号
		/// </summary>
		public int TopNewsId
		{
			get{return topNewsId;}
			set{topNewsId = value;}
		}

		/// <summary>
		/// 商品的编号
		/// </summary>
		public int GoodsId
		{
			get{return goodsId;}
			set{goodsId = value;}
		}

		/// <summary>
		/// 热点信息的编号
		/// </summary>
		public int InformationId
		{
			get{return informationId;}
			set{informationId = value;}
		}

		/// <summary>
		/// 评论的内容
		/// </summary>
		public string Content
		{
			get{return content;}
			set{content = value;}
		}

		/// <summary>
		/// 用户名
		/// </summary>
		public string UserName
		{
			get{return userName;}
			set{userName = value;}
		}

		/// <summary>
		/// 发表评论的时间
		/// </summary>
		public string AddTime
		{
			get{return addTime;}
			set{addTime = value;}
		}

	}
}
