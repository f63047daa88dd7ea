/*
 * Data holder for one customer row. CustomerDAO.CustomerLoad fills it, insertCustomer reads the
 * name, password and email, and updateMyInformation reads CustomerId and the profile fields. Every
 * property is a plain get/set over its own field with no checks, so values reach the database
 * parameters exactly as assigned.
 */
namespace web.Code
{
	public class CustomerVO
	{
		private int customerid;
		private string customername;
		private string password;
		private string realname;
		private string address;
		private string sex;
		private string phone;
		private string email;
		private string qq;
		public int CustomerId
		{
			get{ return customerid; }
			set{ customerid = value; }
		}
		public string CustomerName
		{
			get{ return customername; }
			set{ customername = value; }
		}
		public string PassWord
		{
			get{ return password; }
			set{ password = value;	}
		}
		public string RealName
		{
			set { realname = value; }
			get { return realname; }
		}
		public string Address
		{
			set { address = value; }
			get { return address; }
		}
		public string Sex
		{
			set { sex = value; }
			get { return sex; }
		}
		public string Phone
		{
			set { phone = value; }
			get { return phone; }
		}
		public string Email
		{
			set{ email = value; }
			get { return email; }
		}
		public string QQ
		{
			set { qq = value; }
			get { return qq; }
		}
	}
}
