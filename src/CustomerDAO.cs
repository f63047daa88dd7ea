/*
 * Handles customer accounts in the customers table: loading a profile, checking names and
 * passwords, registering, tracking a logged-in flag, changing the password and editing personal
 * details. Every method opens the inherited Connection, runs one command and closes it before
 * returning. That is why methods can call each other in sequence, as insertCustomer calls
 * checkIsExist and getMyInformation calls getUserId: each inner call has already closed the
 * connection. Lookups report "not found" with a 0 id, false, or an empty CustomerVO instead of
 * throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace web.Code
{
	/// <summary>
	/// web登录用户的数据库操作类
	/// </summary>
	public class CustomerDAO : DbObject
	{
		public CustomerDAO()
		{
		}

		/// <summary>
		/// 取得指定指定Id登录用户的所有详细信息
		/// </summary>
		public CustomerVO CustomerLoad(int id)
		{
			// 执行SQL语句取得登录用户的信息，放到数据对象里.
			SqlCommand cmd = new SqlCommand("select * from customers where CustomerId = " + id , Connection);
			Connection.Open();
			SqlDataReader dataReader = cmd.ExecuteReader();
			
			// Returned even when no row matches, so an unknown id yields an object with CustomerId
			// 0 and null strings.
			CustomerVO cus = new CustomerVO();

			if(dataReader.Read())
			{
				// Columns go through ToString, so a DBNull text column becomes an empty string.
				// RealName and Sex are not copied here; getMyInformation reads them instead.
				cus.CustomerId = Convert.ToInt32(dataReader["CustomerId"].ToString());
				cus.CustomerName = dataReader["CustomerName"].ToString();
				cus.Address = dataReader["Address"].ToString();
				cus.Email = dataReader["Email"].ToString();
				cus.PassWord = dataReader["PassWord"].ToString();
				cus.Phone = dataReader["Phone"].ToString();
				cus.QQ = dataReader["QQ"].ToString();
			}

			dataReader.Close();
			Connection.Close();

			return cus;
		}


		/// <summary>
		/// 判断指定的姓名是否为已存在的用户名
		/// </summary>
		public int checkIsExist(string name)
		{
			// Stays 0 when no row matches, and insertCustomer treats that 0 as "name not taken".
			int id = 0;
			SqlCommand cmd = new SqlCommand("select CustomerId from customers where CustomerName = @name ", Connection);
			cmd.Parameters.Add(new SqlParameter("@name" , SqlDbType.VarChar));
			// A null name is sent as an empty string, so the query still runs and simply finds no
			// match unless a customer has an empty name.
			cmd.Parameters["@name"].Value = name ?? string.Empty;
			Connection.Open();
			SqlDataReader dataReader = cmd.ExecuteReader();
			if(dataReader.Read())
				id = Convert.ToInt32(dataReader["CustomerId"].ToString());

			dataReader.Close();
			Connection.Close();
			return id;
		}


		/// <summary>
		/// 判断指定登录用户名的密码是否正确
		/// </summary>
		public int checkIsExist(string name , string password)
		{
			int  id = 0;
			// Name and password must match in the same row. The id of the first matching row is
			// returned, or 0 if none matches.
			SqlCommand cmd = new SqlCommand("select CustomerId from customers where CustomerName = @name and PassWord = @password " , Connection);
			cmd.Parameters.Add(new SqlParameter("@name" , SqlDbType.VarChar));
			cmd.Parameters.Add(new SqlParameter("@password" , SqlDbType.VarChar));
			cmd.Parameters["@name"].Value = name ?? string.Empty;
			cmd.Parameters["@password"].Value = password ?? string.Empty;
			Connection.Open();
			SqlDataReader dataReader = cmd.ExecuteReader();
			if(dataReader.Read())
				id = Convert.ToInt32(dataReader["CustomerId"].ToString());

			dataReader.Close();
			Connection.Close();
			return id;
		}


		/// <summary>
		///  用户注册。要注意的是该方法调用了存储过程。目的是在插入用户数据的时候，给表示是否登录的字段赋初值为0
		/// </summary>
		public int insertCustomer(CustomerVO customer )
		{
			int flag = 0;
			// Registration runs only when checkIsExist finds no row with this name; otherwise the
			// method returns -1 without touching the database again.
			if(this.checkIsExist(customer.CustomerName) == 0)
			{
				SqlCommand cmd = new SqlCommand("p_register" ,Connection);
				cmd.CommandType = CommandType.StoredProcedure ;
				// Each value is declared as 20 characters, and the provider cuts longer values to
				// that size.
				cmd.Parameters.Add(new SqlParameter("@CustomerName", SqlDbType.Char, 20));
				cmd.Parameters.Add(new SqlParameter("@PassWord" , SqlDbType.Char, 20));
				cmd.Parameters.Add(new SqlParameter("@Email" , SqlDbType.Char, 20));
				
				cmd.Parameters["@CustomerName"].Value = customer.CustomerName;
				cmd.Parameters["@PassWord"].Value = customer.PassWord;
				cmd.Parameters["@Email"].Value = customer.Email;

				Connection.Open();
				// For a stored procedure, ExecuteNonQuery reports the rows affected by the
				// procedure's statements, so this value depends on what p_register runs.
				flag= cmd.ExecuteNonQuery();
				Connection.Close();			
			}
			else
				flag = -1;
			return flag;
		}


		/// <summary>
		/// 检测用户是否处于已登录的状态
		/// </summary>
		public bool isLogin(string customerName)
		{
			SqlCommand cmd = new SqlCommand("select IsLogin from customers where CustomerName = @customerName " , Connection);
			cmd.Parameters.Add(new SqlParameter("@customerName" , SqlDbType.VarChar));
			cmd.Parameters["@customerName"].Value = customerName ?? string.Empty;

			Connection.Open();
			SqlDataReader dataReader = cmd.ExecuteReader();
			if(dataReader.Read())
			{
				// Any stored value other than the text "0" counts as logged in. This includes
				// NULL, whose ToString is empty.
				if(dataReader["IsLogin"].ToString() != "0")
				{
					dataReader.Close();
					Connection.Close();
					return true;
				}
				else
				{
					dataReader.Close();
					Connection.Close();
					return false;
				}
			}
			else
			{
				// A name with no row is reported as not logged in.
				dataReader.Close();
				Connection.Close();
				return false;
			}
		}


		/// <summary>
		/// 用户登录时，把对应字段值设为1，表示该用户已登录
		/// </summary>
		public void Login(string customerName)
		{
			// Sets the flag on every row with this name, so isLogin returns true for it until
			// LoginOut writes "0" again.
			SqlCommand cmd = new SqlCommand("update customers set IsLogin = '1' where CustomerName = @customerName" , Connection);
			cmd.Parameters.Add(new SqlParameter("@customerName" , SqlDbType.VarChar));
			cmd.Parameters["@customerName"].Value = customerName ?? string.Empty;
			Connection.Open();
			cmd.ExecuteNonQuery();
			Connection.Close();
		}


		/// <summary>
		/// 登录用户在退出后，把对应IsLogin字段设置为0.
		/// </summary>
		public void LoginOut(string customerName)
		{
			SqlCommand cmd = new SqlCommand("update customers set IsLogin = '0' where CustomerName = @customerName" , Connection);
			cmd.Parameters.Add(new SqlParameter("@customerName" , SqlDbType.VarChar));
			cmd.Parameters["@customerName"].Value = customerName ?? string.Empty;
			Connection.Open();
			cmd.ExecuteNonQuery();
			Connection.Close();
		}


		/// <summary>
		/// 根据登录用户的用户名查找对应的Id编号
		/// </summary>
		public int getUserId(string userName)
		{
			// Same lookup as checkIsExist(string): returns 0 when the name is unknown.
			int  id = 0;
			SqlCommand cmd = new SqlCommand("select CustomerId from customers where CustomerName = @userName" , Connection);
			cmd.Parameters.Add(new SqlParameter("@userName" , SqlDbType.VarChar));
			cmd.Parameters["@userName"].Value = userName ?? string.Empty;
			Connection.Open();
			SqlDataReader dataReader = cmd.ExecuteReader();
			if(dataReader.Read())
				id = Convert.ToInt32(dataReader["CustomerId"].ToString());

			dataReader.Close();
			Connection.Close();

			return id;
		}


		/// <summary>
		/// 登录用户修改密码
		/// </summary>
		public int updatePwd(string userName , string newPassWord)
		{
			int flag = 0;
			// Returns the number of rows changed, so 0 means no customer has that name.
			SqlCommand cmd = new SqlCommand("update customers set PassWord=@newPassWord where CustomerName=@userName" , Connection);
			cmd.Parameters.Add(new SqlParameter("@newPassWord" , SqlDbType.VarChar));
			cmd.Parameters.Add(new SqlParameter("@userName" , SqlDbType.VarChar));
			cmd.Parameters["@newPassWord"].Value = newPassWord ?? string.Empty;
			cmd.Parameters["@userName"].Value = userName ?? string.Empty;
			Connection.Open();
			flag = cmd.ExecuteNonQuery();
			Connection.Close();
			return flag;
		}


		/// <summary>
		/// 查询登录用户的个人信息
		/// </summary>
		public DataSet getMyInformation(string CustomerName)
		{
			DataSet ds = new DataSet();
			// Resolves the name to an id first; getUserId has already closed the connection before
			// it is opened again below. An unknown name gives id 0, which fills a table with no
			// rows unless a customer has id 0.
			int customerId = getUserId(CustomerName);

			SqlCommand cmd = new SqlCommand("select CustomerName,RealName,Address,Sex,Phone,Email,QQ from customers where CustomerId = '" + customerId + "'" , Connection);
			// Fill puts the result into one table named "Table" inside ds.
			SqlDataAdapter da = new SqlDataAdapter(cmd);
			Connection.Open();
			da.Fill(ds);
			Connection.Close();

			return ds;
		}

		/// <summary>
		/// 查询登录用户的个人信息
		/// </summary>
		public DataSet getMyInformation( int customerId)
		{
			DataSet ds = new DataSet();
			SqlCommand cmd = new SqlCommand("select CustomerName,RealName,Address,Sex,Phone,Email,QQ from customers where CustomerId = '" + customerId + "'" , Connection);
			SqlDataAdapter da = new SqlDataAdapter(cmd);
			Connection.Open();
			da.Fill(ds);
			Connection.Close();

			return ds;
		}


		/// <summary>
		/// 登录用户更改个人信息
		/// </summary>
		public int updateMyInformation(CustomerVO customerVO)
		{
			int flag= 0;
			// Only the six profile fields are written. The customer name and password are left
			// unchanged, and the row is chosen by CustomerVO.CustomerId.
			SqlCommand cmd = new SqlCommand("update customers set RealName=@realName,Address=@address,Sex=@sex,Phone=@phone,Email=@email,QQ=@qq where CustomerId = '" + customerVO.CustomerId + "'" , Connection);
		
			// Declared sizes cap each value. For example, a Sex value of "male" is cut to "m" by
			// the 1-character size.
			cmd.Parameters.Add(new SqlParameter("@realName" , SqlDbType.Char , 20));
			cmd.Parameters.Add(new SqlParameter("@address" , SqlDbType.Char , 60));
			cmd.Parameters.Add(new SqlParameter("@sex" , SqlDbType.Char , 1));
			cmd.Parameters.Add(new SqlParameter("@phone"  , SqlDbType.Char , 13));
			cmd.Parameters.Add(new SqlParameter("@email" , SqlDbType.Char , 30));
			cmd.Parameters.Add(new SqlParameter("@qq" , SqlDbType.Char , 10));

			cmd.Parameters["@realName"].Value = customerVO.RealName;
			cmd.Parameters["@address"].Value = customerVO.Address;
			cmd.Parameters["@sex"].Value = customerVO.Sex;
			cmd.Parameters["@phone"].Value = customerVO.Phone;
			cmd.Parameters["@email"].Value = customerVO.Email;
			cmd.Parameters["@qq"].Value = customerVO.QQ;
			
			Connection.Open();
			// Returns the number of rows updated, or 0 if CustomerId matches no customer.
			flag = cmd.ExecuteNonQuery();
			Connection.Close();
			
			return flag;
		}



	}
}
