/*
 * Reads one information article and inserts new ones through stored procedures. Each call opens
 * the inherited Connection and closes it in a finally block. Results are carried in InformationVO.
 */
using System.Data;
using System.Data.SqlClient;

namespace web.Code
{
	public class InformationDAO : DbObject
	{
		public InformationDAO()
		{
		}
	
		//获得资讯详细信息
		public InformationVO getInformation(int Id)
		{
			//声明存储过程
			SqlCommand com = new SqlCommand("p_getInformation",Connection);
			//把CommandType属性值设为StoreProcedure
			com.CommandType=CommandType.StoredProcedure;
			com.Parameters.Add (new SqlParameter("@id", System.Data.SqlDbType.Int));
			//设置传入存储过程的值
			com.Parameters["@id"].Value = Id;
			try
			{
				Connection.Open();
				//执行存储过程
				SqlDataReader sqlReader= com.ExecuteReader();
				//创建实体值对象
				InformationVO vo = new InformationVO();
				// Columns are read by position, so p_getInformation must return InformationId,
				// Title, Content, AddDate and Hit in that order. With no row, the VO keeps 0 for
				// its ints and null for its strings. CategoryId, CommentCount and Tag are never
				// set here.
				if(sqlReader.Read())
				{	
					vo.InformationId = sqlReader.GetInt32(0);
					vo.Title = sqlReader.GetString(1);
					vo.Content = sqlReader.GetString(2);
					vo.AddDate = sqlReader.GetDateTime(3).ToShortDateString();
					vo.Hit = sqlReader.GetInt32(4);
				}
				sqlReader.Close();
				return vo;
			}
			finally
			{
				Connection.Close();
			}
		}
		//添加资讯内容
		public int addInformation(InformationVO informationVO)
		{
			int result = 0;
			SqlCommand com = new SqlCommand("p_AddInformation",Connection);
			com.CommandType=CommandType.StoredProcedure;
			com.Parameters.Add (new SqlParameter("@categoryId", System.Data.SqlDbType.Int));
			com.Parameters.Add( new SqlParameter("@title", System.Data.SqlDbType.VarChar,50));
			com.Parameters.Add (new SqlParameter("@content", System.Data.SqlDbType.Text));
			// AddDate is a string in the VO, so it must be text that SqlClient can convert to a
			// date when the command runs.
			com.Parameters.Add (new SqlParameter("@addDate", System.Data.SqlDbType.SmallDateTime,8));
			com.Parameters["@categoryId"].Value = informationVO.CategoryId;
			com.Parameters["@title"].Value = informationVO.Title;
			com.Parameters["@content"].Value = informationVO.Content;
			com.Parameters["@addDate"].Value=informationVO.AddDate;
			try
			{
				Connection.Open();
				//执行存储过程
				result = com.ExecuteNonQuery();//返回受影响的行数
			}
			finally
			{
				Connection.Close();
			}
			// On failure, the exception propagates after the finally closes the connection, so a
			// failed call never returns the initial 0.
			return result;

		}
	}
}
