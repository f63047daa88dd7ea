/*
 * Plain holder for one cart entry's ids, quantity and booking date, with unchecked get/set
 * properties.
 */
using System;

namespace web.Code
{
	public class MyCarVO
	{
		private int	id;
		private int	cutomerId;
		private int	goodsId;
		private int	number;
		/// <summary>
		/// The booking date is stored as text, not as a DateTime.
		/// </summary>
		private String bookDate;
		public MyCarVO()
		{
		}

		public int Id 
		{
			get { return id; }
			set { id = value; }
		}

		public int CutomerId 
		{
			get { return cutomerId; }
			set { cutomerId = value; }
		}

		public int GoodsId 
		{
			get { return goodsId; }
			set { goodsId = value; }
		}

		public int Number 
		{
			get { return number; }
			set { number = value; }
		}

		public string BookDate 
		{
			get { return bookDate; }
			set { bookDate = value; }
		}
}
}
