/*
 * Stores and reads customer comments in the comment table, where each comment is tied to a
 * top-news id, a goods id and an information id. Both methods use the Connection inherited from
 * DbObject. They open it just before their command runs and close it afterwards, so each call is a
 * complete round trip. Reading renders every matching row straight into an HTML fragment instead
 * of returning data objects.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;

namespace web.Code
{
	/// <summary>
	/// 评论信息的数据库操作类
	/// </summary>
	public class CommentDAO : DbObject
	{
		public CommentDAO()
		{
		}

		/// <summary>
		/// 像评论表里插入一条数据
		/// </summary>
		public int AddComment(CommentVO commentVO)
		{
			int flag = 0;
			// All six values are bound as typed parameters. AddTime is a string in CommentVO and
			// is converted to DateTime only when the command executes, so an unparsable date
			// string fails at ExecuteNonQuery.
			SqlCommand cmd = new SqlCommand(" insert into comment(TopNewsId,GoodsId,InformationId,Content,UserName,AddTime) values(@topNewsId, @goodsId, @informationId, @content, @userName, @addTime )" ,Connection);
			cmd.Parameters.Add(new SqlParameter("@topNewsId" , SqlDbType.Int));
			cmd.Parameters.Add(new SqlParameter("@goodsId" , SqlDbType.Int));
			cmd.Parameters.Add(new SqlParameter("@informationId" , SqlDbType.Int));
			cmd.Parameters.Add(new SqlParameter("@content" , SqlDbType.NVarChar, 500));
			cmd.Parameters.Add(new SqlParameter("@userName" , SqlDbType.Char , 10));
			cmd.Parameters.Add(new SqlParameter("@addTime" , SqlDbType.DateTime));

			cmd.Parameters["@topNewsId"].Value = commentVO.TopNewsId;
			cmd.Parameters["@goodsId"].Value = commentVO.GoodsId;
			cmd.Parameters["@informationId"].Value = commentVO.InformationId;
			cmd.Parameters["@content"].Value = commentVO.Content;
			cmd.Parameters["@userName"].Value = commentVO.UserName;
			cmd.Parameters["@addTime"].Value = commentVO.AddTime;
			
			Connection.Open();
			// The result is the affected-row count, so a successful single-row insert returns 1.
			flag = cmd.ExecuteNonQuery();
			Connection.Close();

			return flag;
		}


		/// <summary>
		/// 依据条件获得所有的评论信息（返回的是查询到的评论信息的Html字符串）
		/// </summary>
		public string getComment(int topNewsId, int goodsId, int informationId)
		{
			// Starts as null, so when no rows match the method returns null rather than an empty
			// string.
			string strComment = null;
			// All three ids must match together, so a comment is found only under the exact
			// combination of top news, goods and information it was saved with.
			SqlCommand cmd = new SqlCommand("select Content,userName,addTime from comment where TopNewsId = '" + topNewsId + "' and GoodsId='" + goodsId + "' and InformationId = '"+informationId+"'" , Connection);

			try
			{
				Connection.Open();
				SqlDataReader dataReader = cmd.ExecuteReader();
				while(dataReader.Read())
				{
					strComment += "<div align='center'>";
					strComment += "<table width='100%' cellpadding='0' cellspacing='0' border='0' style='padding-top:10px'>";
					strComment += "<tr bgcolor='#efefef' height='20'>";
					// Ordinals follow the select list: 0 is Content, 1 is userName and 2 is
					// addTime. The date is formatted in the server's current culture, and the user
					// name and content are HTML-encoded before being embedded.
					strComment += "<td width='180' height='20' style='padding-left:20px'>" + dataReader.GetDateTime(2).ToString() + "</td>";
					strComment += "<td width='10' height='20'></td>";
					strComment += "<td height='20'>" + HttpUtility.HtmlEncode(dataReader.GetString(1)) + "</td>";
					strComment += "</tr>";
					strComment += "<tr>";
					strComment += "<td colspan='3' style='padding-top:4px'>" + HttpUtility.HtmlEncode(dataReader.GetString(0)) + "</td>";
					strComment += "</tr>";
					strComment += "</table>";
					strComment += "</div>";
				}
				dataReader.Close();
			}
			finally
			{
				// The finally block closes the connection even if reading throws, which leaves the
				// shared Connection ready for the next call.
				Connection.Close();
			}
			return strComment;
		}
	}
}
