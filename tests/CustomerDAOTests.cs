/*
 * Exercises CustomerDAO with one new customer per test: registering, checking a name alone or with
 * a password, the login flag, and editing the profile and password. The login and password checks
 * expect Shop.NewCustomer to leave a customer whose password is secret.
 */
using System.Data;
using web.Code;
using Xunit;

namespace web.Tests
{
	/// <summary>
	/// Registering, logging in and out, and the customer's profile.
	/// </summary>
	[Collection("shop")]
	public class CustomerDAOTests
	{
		[Fact]
		public void RegisterAddsTheCustomerOnce()
		{
			CustomerDAO customerDAO = new CustomerDAO();
			CustomerVO customer = new CustomerVO();
			customer.CustomerName = Shop.NewName();
			customer.PassWord = "secret";
			customer.Email = "a@b.cn";

			// With only a name, checkIsExist gives 0 when absent and the customer's id once
			// registered; inserting the same name again returns -1.
			Assert.Equal(0, customerDAO.checkIsExist(customer.CustomerName));
			Assert.Equal(1, customerDAO.insertCustomer(customer));
			Assert.Equal(-1, customerDAO.insertCustomer(customer));
			Assert.True(customerDAO.checkIsExist(customer.CustomerName) > 0);
		}

		[Fact]
		public void LoginChecksThePasswordAndLoginStateFollowsLoginAndLoginOut()
		{
			CustomerDAO customerDAO = new CustomerDAO();
			string name = Shop.NewCustomer();
			int id = customerDAO.getUserId(name);

			Assert.True(id > 0);
			// With a password, checkIsExist returns the id on a match and 0 otherwise.
			Assert.Equal(id, customerDAO.checkIsExist(name, "secret"));
			Assert.Equal(0, customerDAO.checkIsExist(name, "wrong"));
			Assert.False(customerDAO.isLogin(name));
			customerDAO.Login(name);
			Assert.True(customerDAO.isLogin(name));
			customerDAO.LoginOut(name);
			Assert.False(customerDAO.isLogin(name));
		}

		[Fact]
		public void ProfileAndPasswordChangesAreReadBack()
		{
			CustomerDAO customerDAO = new CustomerDAO();
			string name = Shop.NewCustomer();
			CustomerVO customer = new CustomerVO();
			customer.CustomerId = customerDAO.getUserId(name);
			customer.RealName = "张三";
			customer.Address = "北京市海淀区";
			customer.Sex = "M";
			customer.Phone = "13800138000";
			customer.Email = "zhang@shop.cn";
			customer.QQ = "10001";

			Assert.Equal(1, customerDAO.updateMyInformation(customer));
			DataRow byName = customerDAO.getMyInformation(name).Tables[0].Rows[0];
			Assert.Equal("张三", byName["RealName"]);
			Assert.Equal("北京市海淀区", byName["Address"]);
			// getMyInformation accepts either the customer name or the id.
			Assert.Equal("13800138000", customerDAO.getMyInformation(customer.CustomerId).Tables[0].Rows[0]["Phone"]);
			CustomerVO loaded = customerDAO.CustomerLoad(customer.CustomerId);
			Assert.Equal(name, loaded.CustomerName);
			Assert.Equal("zhang@shop.cn", loaded.Email);
			Assert.Equal("10001", loaded.QQ);

			Assert.Equal(1, customerDAO.updatePwd(name, "changed"));
			Assert.Equal(customer.CustomerId, customerDAO.checkIsExist(name, "changed"));
			// After updatePwd the old password no longer matches.
			Assert.Equal(0, customerDAO.checkIsExist(name, "secret"));
		}
	}
}
