-- The shop's database: the tables, the cart's TotalPrice trigger and the stored procedures that web.Code uses.
-- Strings have no N prefix: the database's collation is Chinese_PRC_CI_AS (code page 936).
create table customers
(
	CustomerId int identity(1,1) primary key,
	CustomerName char(20),
	PassWord char(20),
	RealName char(20),
	Address char(60),
	Sex char(1),
	Phone char(13),
	Email char(30),
	QQ char(10),
	IsLogin int
)
go
create table category
(
	CategoryId int identity(1,1) primary key,
	CategoryName varchar(50)
)
go
create table SubCategory
(
	SubCateId int identity(1,1) primary key,
	SubCateName varchar(50),
	CategoryId int
)
go
create table goods
(
	GoodsId int identity(1,1) primary key,
	SubCategoryId int,
	GoodsName char(50),
	ImgUrl char(100),
	Price money,
	Droped_Price money,
	Description nvarchar(400),
	AddDate datetime,
	Hit int default 0,
	IsCommend char(1),
	Tag varchar(50)
)
go
create table car
(
	CarId int identity(1,1) primary key,
	GoodsId int,
	CustomerId int,
	Number int,
	BookDate datetime,
	TotalPrice money
)
go
create table sale
(
	SaleId int identity(1,1) primary key,
	GoodsId int,
	UserId int,
	SaleDate datetime,
	Number int,
	TotalPrice money,
	IsDeal int default 0
)
go
create table comment
(
	CommentId int identity(1,1) primary key,
	TopNewsId int,
	GoodsId int,
	InformationId int,
	Content nvarchar(500),
	UserName char(10),
	AddTime datetime
)
go
create table top_news
(
	TopId int identity(1,1) primary key,
	Title char(50),
	Content text,
	AddDate datetime,
	CategoryId int,
	IsAtIndex bit,
	IsFirst bit,
	Tag varchar(50),
	ImgUrl varchar(100)
)
go
create table information
(
	InformationId int identity(1,1) primary key,
	CategoryId int,
	Title varchar(50),
	Content text,
	AddDate smalldatetime,
	Hit int default 0,
	Tag varchar(50)
)
go
-- A cart line's TotalPrice is its Number times its goods' Price.
create trigger t_car_TotalPrice on car after insert, update as update car set TotalPrice = Number * (select Price from goods where goods.GoodsId = car.GoodsId)
go
create procedure p_register @CustomerName char(20), @PassWord char(20), @Email char(20) as insert into customers(CustomerName, PassWord, Email, IsLogin) values(@CustomerName, @PassWord, @Email, 0)
go
create procedure p_getGoods @PageSize int, @PageIndex int as select * from (select row_number() over (order by GoodsId) as RowNumber, * from goods) as t where RowNumber between (@PageIndex - 1) * @PageSize + 1 and @PageIndex * @PageSize order by GoodsId
go
create procedure p_getGoodsByCategory @PageSize int, @PageIndex int, @CategoryId int as select * from (select row_number() over (order by GoodsId) as RowNumber, goods.* from goods, SubCategory where goods.SubCategoryId = SubCategory.SubCateId and SubCategory.CategoryId = @CategoryId) as t where RowNumber between (@PageIndex - 1) * @PageSize + 1 and @PageIndex * @PageSize order by GoodsId
go
create procedure p_getGoodsBySubCategory @PageSize int, @PageIndex int, @SubCategoryId int as select * from (select row_number() over (order by GoodsId) as RowNumber, * from goods where SubCategoryId = @SubCategoryId) as t where RowNumber between (@PageIndex - 1) * @PageSize + 1 and @PageIndex * @PageSize order by GoodsId
go
create procedure p_getInformation @id int as select InformationId, Title, Content, AddDate, Hit from information where InformationId = @id
go
create procedure p_AddInformation @categoryId int, @title varchar(50), @content text, @addDate smalldatetime as insert into information(CategoryId, Title, Content, AddDate) values(@categoryId, @title, @content, @addDate)
go
create procedure p_addTopNewsArticle @title char(50), @content text, @addDate datetime, @categoryId int, @isAtIndex bit, @isFirst bit as insert into top_news(Title, Content, AddDate, CategoryId, IsAtIndex, IsFirst) values(@title, @content, @addDate, @categoryId, @isAtIndex, @isFirst)
go
create procedure p_getTopNewsArticle @id int as select TopId, Title, Content, AddDate, CategoryName from top_news, category where top_news.CategoryId = category.CategoryId and TopId = @id
go
-- The five categories get the ids 1 to 5 that IndexPageDAO's queries name; each has one SubCategory.
insert into category(CategoryName) values('台式机');
insert into category(CategoryName) values('手机');
insert into category(CategoryName) values('数码相机');
insert into category(CategoryName) values('MP3');
insert into category(CategoryName) values('办公设备');
insert into SubCategory(SubCateName, CategoryId) select CategoryName, CategoryId from category order by CategoryId
go
