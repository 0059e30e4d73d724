-- 旧版 (DorvaVex) 数据库的三个表: admin/Update_Olddata.aspx 通过 DBIP (ConnstrIP) 读取它们导入刊期, 版面和文章.
-- 只在需要导入的第二个数据库中执行 (T-SQL, GO 分隔).

-- 旧版刊期 (BigClassName holds the issue date)
CREATE TABLE [dbo].[DorvaVex_BigClass] (
	[BigClassID] [int] IDENTITY (1, 1) NOT NULL ,
	[BigClassName] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[DorvaVex_BigClass] WITH NOCHECK ADD
	CONSTRAINT [PK_DorvaVex_BigClass] PRIMARY KEY CLUSTERED
	(
		[BigClassID]
	) ON [PRIMARY]
GO

-- 旧版版面 (rect = the page image map HTML)
CREATE TABLE [dbo].[DorvaVex_SmallClass] (
	[SmallClassID] [int] IDENTITY (1, 1) NOT NULL ,
	[SmallClassName] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[BigClassName] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[PicFile] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[pdffile] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[banmian] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[rect] [ntext] COLLATE Chinese_PRC_CI_AS NULL
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[DorvaVex_SmallClass] WITH NOCHECK ADD
	CONSTRAINT [PK_DorvaVex_SmallClass] PRIMARY KEY CLUSTERED
	(
		[SmallClassID]
	) ON [PRIMARY]
GO

-- 旧版文章
CREATE TABLE [dbo].[DorvaVex_News] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[title] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[content] [ntext] COLLATE Chinese_PRC_CI_AS NULL ,
	[BigClassName] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[SmallClassName] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[news_SmallClassID] [int] NOT NULL CONSTRAINT [DF_DorvaVex_News_news_SmallClassID] DEFAULT (0) ,
	[come] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[user] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[infotime] [datetime] NULL CONSTRAINT [DF_DorvaVex_News_infotime] DEFAULT (getdate()) ,
	[hits] [int] NOT NULL CONSTRAINT [DF_DorvaVex_News_hits] DEFAULT (0)
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[DorvaVex_News] WITH NOCHECK ADD
	CONSTRAINT [PK_DorvaVex_News] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO
