/*
 * Writes and reads top-news articles through stored procedures. On the way in, it turns the
 * category name an article carries into the numeric CategoryId the database stores.
 * AddTopNewsArticle calls getCategoryId while building its parameters; that call opens and closes
 * the shared connection before the insert opens it again. Every method closes the connection in a
 * finally block.
 */
using System;
using System.Data.SqlClient;

namespace web.Code
{
	/// <summary>
	///	热点新闻使用的数据库操作类
	/// </summary>
	public class TopNewsDAO : DbObject
	{
		public TopNewsDAO()
		{
		}

		/// <summary>
		/// 插入一篇文章
		/// </summary>
		public int AddTopNewsArticle(TopNewsVO topNewsVO)
		{
			int result = 0;
			SqlCommand cmd = new SqlCommand("p_addTopNewsArticle" , Connection);
			cmd.CommandType = System.Data.CommandType.StoredProcedure;
			cmd.Parameters.Add(new SqlParameter("@title" , System.Data.SqlDbType.Char , 50));
			cmd.Parameters.Add(new SqlParameter("@content" , System.Data.SqlDbType.Text));
			cmd.Parameters.Add(new SqlParameter("@addDate" , System.Data.SqlDbType.DateTime , 8));
			cmd.Parameters.Add(new SqlParameter("@categoryId" , System.Data.SqlDbType.Int));
			cmd.Parameters.Add(new SqlParameter("@isAtIndex" , System.Data.SqlDbType.Bit , 1));
			cmd.Parameters.Add(new SqlParameter("@isFirst" , System.Data.SqlDbType.Bit , 1));

			cmd.Parameters["@title"].Value = topNewsVO.Title;
			cmd.Parameters["@content"].Value = topNewsVO.Content;
			cmd.Parameters["@addDate"].Value = topNewsVO.AddDate;
			// getCategoryId returns -1 when the name matches no category, and that -1 is passed to
			// p_addTopNewsArticle unchanged.
			cmd.Parameters["@categoryId"].Value= getCategoryId(topNewsVO.CategoryName);
			// IsAtIndex and IsFirst are ints, and a Bit parameter treats 0 as false and any other
			// value as true.
			cmd.Parameters["@isAtIndex"].Value = topNewsVO.IsAtIndex;
			cmd.Parameters["@isFirst"].Value = topNewsVO.IsFirst;

			try
			{
				Connection.Open();
				result = cmd.ExecuteNonQuery();
			}
			finally
			{
				Connection.Close();
			}

			return result;
		}


		/// <summary>
		/// 根据用户给的输入信息（分类名称），返回对应的分类编号
		/// </summary>
		public int getCategoryId(string categoryName)
		{
			int categoryId = -1;
			SqlCommand cmd = new SqlCommand("select CategoryId from category where CategoryName = @categoryName" , Connection);
			cmd.Parameters.Add(new SqlParameter("@categoryName" , System.Data.SqlDbType.VarChar));
			cmd.Parameters["@categoryName"].Value = categoryName ?? string.Empty;
			try
			{
				Connection.Open();
				SqlDataReader reader = cmd.ExecuteReader();

				if(reader.Read())
					categoryId = Convert.ToInt32(reader["CategoryId"].ToString());
				reader.Close();
			}
			finally
			{
				Connection.Close();
			}
			return categoryId;
		}


		/// <summary>
		/// 取得指定编号的文章信息
		/// </summary>
		public TopNewsVO getTopNewsArticle(int topId)
		{
			SqlCommand cmd = new SqlCommand("p_getTopNewsArticle" , Connection);
			cmd.CommandType = System.Data.CommandType.StoredProcedure;

			cmd.Parameters.Add(new SqlParameter("@id" , System.Data.SqlDbType.Int));
			cmd.Parameters["@id"].Value = topId;

			try
			{
				Connection.Open();
				SqlDataReader reader = cmd.ExecuteReader();
				TopNewsVO topNewsVO = new TopNewsVO();
			
				if(reader.Read())
				{
					topNewsVO.TopId = reader.GetInt32(0);
					topNewsVO.Title = reader.GetString(1);
					topNewsVO.Content = reader.GetString(2);
					// Columns are read by position, so the procedure must return id, title,
					// content, date and category name in that order, with non-null values, because
					// GetString throws on NULL. Only the short date text is kept.
					topNewsVO.AddDate = reader.GetDateTime(3).ToShortDateString();
					topNewsVO.CategoryName = reader.GetString(4);
				}
				reader.Close();
			
				// Returning inside try still runs finally, so the connection is closed before the
				// caller gets the object. An unknown id gives an empty TopNewsVO with TopId 0.
				return topNewsVO;
			}
			finally
			{
				Connection.Close();
			}
		}
	}
}
