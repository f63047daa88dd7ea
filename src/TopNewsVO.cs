/*
 * Data holder for one top-news article. TopNewsDAO uses it both to supply insert values and to
 * return a loaded article, and it never sets or reads Tag or ImgUrl.
 */
namespace web.Code
{
	/// <summary>
	/// 热点新闻处理使用的数据实体类
	/// </summary>
	public class TopNewsVO
	{
		private int topid;
		private string title;
		private string content;
		/// <summary>
		/// Date as text: getTopNewsArticle stores the short date form here, and AddTopNewsArticle
		/// binds it to a DateTime parameter.
		/// </summary>
		private string adddate;
		private string tag;
		private string imgurl;
		private string categoryName;
		/// <summary>
		/// Bound to a Bit parameter, where 0 becomes false and any other value true; isFirst
		/// behaves the same way.
		/// </summary>
		private int isAtIndex;
		private int isFirst;
		
		public TopNewsVO()
		{
		}

		public int TopId
		{
			set{ this.topid=value; }
			get{ return this.topid; }
		}

		public string Title
		{
			set{ this.title = value; }
			get{ return this.title; }
		}

		public string Content
		{
			set{ this.content =  value; }
			get{ return this.content; }
		}

		public string AddDate
		{
			set{ this.adddate = value; }
			get{ return this.adddate; }
		}

		public string Tag
		{
			set{ this.tag = value; }
			get{ return this.tag; }
		}

		public string ImgUrl
		{
			set{ this.imgurl = value; }
			get{ return this.imgurl; }
		}

		public string CategoryName
		{
			set{ this.categoryName = value; }
			get{ return this.categoryName; }
		}

		public int IsAtIndex
		{
			set{ this.isAtIndex = value; }
			get{ return this.isAtIndex; }
		}

		public int IsFirst
		{
			set{ this.isFirst = value; }
			get{ return this.isFirst; }
		}
	}//TopNewsVO
}
