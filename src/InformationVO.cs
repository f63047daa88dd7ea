/*
 * Plain data holder for one information article: eight private fields, each exposed through a
 * get/set property with no checks.
 */
namespace web.Code
{
	public class InformationVO
	{
		//固有数据
		private int informationid;
		private int categoryid;
		private string title;
		private string content;
		/// <summary>
		/// The date is held as text; getInformation fills it with a short date string.
		/// </summary>
		private string adddate;
		private int hit;
		/// <summary>
		/// InformationDAO never assigns CommentCount or Tag, so they stay 0 and null unless a
		/// caller sets them.
		/// </summary>
		private int commentcount;
		private string tag;
		public InformationVO()	{}
		
		public int	InformationId {
			get { return informationid; }
			set { informationid = value; }
		}

		public int	CategoryId {
			get { return categoryid; }
			set { categoryid = value; }
		}

		public string	Title {
			get { return title; }
			set { title = value; }
		}

		public string	Content {
			get { return content; }
			set { content = value; }
		}
		public string	AddDate {
			get { return adddate; }
			set { adddate = value; }
		}

		public int	Hit {
			get { return hit; }
			set { hit = value; }
		}

		public int	CommentCount {
			get { return commentcount; }
			set { commentcount = value; }
		}

		public string	Tag {
			get { return tag; }
			set { tag = value; }
		}
	}
}
