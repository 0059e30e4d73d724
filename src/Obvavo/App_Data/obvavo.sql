-- =====================================================================================================
-- obvavo.sql : database of the digital newspaper (数字报刊) site, for Microsoft SQL Server 2008 or later.
-- Run it once in a new, empty database: it creates every table the program uses (the newest version, that
-- already holds what the admin/Update_*.aspx upgrade pages add) and the rows a new site needs.
-- Batches are separated by lines holding only GO. The file is UTF-8 (no BOM): with sqlcmd use -f 65001.
-- Text columns use COLLATE Chinese_PRC_CI_AS. Flags read with Convert.ToBoolean are bit NOT NULL with a
-- default, counters are int NOT NULL DEFAULT (0), insert times default to getdate().
-- Administrator of a new site: admin / admin888 (see the mvc_admin row at the end).
-- =====================================================================================================

-- ===================================== 报刊: 年份, 刊期, 版面 =====================================

-- 年份 (admin/Yearmanage.aspx; the year drop-down of controls/Yearselect.ascx)
CREATE TABLE [dbo].[e_year] (
	[years] [int] NOT NULL
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_year] WITH NOCHECK ADD
	CONSTRAINT [PK_e_year] PRIMARY KEY CLUSTERED
	(
		[years]
	) ON [PRIMARY]
GO

-- years that have issues (archive calendar, E_allyearbll)
CREATE TABLE [dbo].[e_allyear] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[cyear] [int] NOT NULL
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_allyear] WITH NOCHECK ADD
	CONSTRAINT [PK_e_allyear] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- (year, month) pairs that have issues (archive calendar, E_allmonthbll, admin/jquery/Month.aspx)
CREATE TABLE [dbo].[e_allmonth] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[cyear] [int] NOT NULL ,
	[cmonth] [int] NOT NULL
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_allmonth] WITH NOCHECK ADD
	CONSTRAINT [PK_e_allmonth] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 刊期 (issues). startdate/enddate are the free text fields of Termadd/Termedit (strings, may be empty).
CREATE TABLE [dbo].[e_eachqi] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[startdate] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[enddate] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[totalqi] [int] NOT NULL CONSTRAINT [DF_e_eachqi_totalqi] DEFAULT (0) ,
	[nowyear] [int] NOT NULL CONSTRAINT [DF_e_eachqi_nowyear] DEFAULT (0) ,
	[nowmonth] [int] NOT NULL CONSTRAINT [DF_e_eachqi_nowmonth] DEFAULT (0) ,
	[nowday] [int] NOT NULL CONSTRAINT [DF_e_eachqi_nowday] DEFAULT (0) ,
	[y_qi] [int] NOT NULL CONSTRAINT [DF_e_eachqi_y_qi] DEFAULT (0) ,
	[issuedate] [datetime] NULL ,
	[isshow] [bit] NOT NULL CONSTRAINT [DF_e_eachqi_isshow] DEFAULT (1) ,
	[qiname] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[qipic] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[downpic] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[ispicurl] [bit] NOT NULL CONSTRAINT [DF_e_eachqi_ispicurl] DEFAULT (0) ,
	[downpicurl] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[downpdf] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[ispdfurl] [bit] NOT NULL CONSTRAINT [DF_e_eachqi_ispdfurl] DEFAULT (0) ,
	[downpdfurl] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[qilink] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[addtime] [datetime] NULL CONSTRAINT [DF_e_eachqi_addtime] DEFAULT (getdate())
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_eachqi] WITH NOCHECK ADD
	CONSTRAINT [PK_e_eachqi] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 版面分类 (page names tree: A01 要闻 ...)
CREATE TABLE [dbo].[e_pageclass] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[classname] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[classen] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[classdes] [nvarchar] (500) COLLATE Chinese_PRC_CI_AS NULL ,
	[parentid] [int] NOT NULL CONSTRAINT [DF_e_pageclass_parentid] DEFAULT (0) ,
	[depth] [int] NOT NULL CONSTRAINT [DF_e_pageclass_depth] DEFAULT (0) ,
	[parentpath] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[sortid] [int] NOT NULL CONSTRAINT [DF_e_pageclass_sortid] DEFAULT (0) ,
	[isrefer] [bit] NOT NULL CONSTRAINT [DF_e_pageclass_isrefer] DEFAULT (0) ,
	[referurl] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[pagepath] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_pageclass] WITH NOCHECK ADD
	CONSTRAINT [PK_e_pageclass] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 版面 (pages of an issue); qiid -> e_eachqi.id, pageid -> e_pageclass.id.
-- ismany is int: read both with Convert.ToBoolean (Editionedit) and with Fun.Toint (Hotedit, jquery/Eachqipage).
CREATE TABLE [dbo].[e_eachedition] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[qiid] [int] NOT NULL CONSTRAINT [DF_e_eachedition_qiid] DEFAULT (0) ,
	[pageid] [int] NOT NULL CONSTRAINT [DF_e_eachedition_pageid] DEFAULT (0) ,
	[numberid] [int] NOT NULL CONSTRAINT [DF_e_eachedition_numberid] DEFAULT (0) ,
	[pagetitle] [nvarchar] (200) COLLATE Chinese_PRC_CI_AS NULL ,
	[pagepic] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[pagepdf] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[pdfbig] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[zoompic] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[pagemap] [ntext] COLLATE Chinese_PRC_CI_AS NULL ,
	[isurl] [bit] NOT NULL CONSTRAINT [DF_e_eachedition_isurl] DEFAULT (0) ,
	[pdfurl] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[pagepath] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[ismany] [int] NOT NULL CONSTRAINT [DF_e_eachedition_ismany] DEFAULT (0) ,
	[prelink] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[nextlink] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[addtime] [datetime] NULL CONSTRAINT [DF_e_eachedition_addtime] DEFAULT (getdate())
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_eachedition] WITH NOCHECK ADD
	CONSTRAINT [PK_e_eachedition] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 期目录 (table of contents of one issue)
CREATE TABLE [dbo].[e_qiclass] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[qiid] [int] NOT NULL CONSTRAINT [DF_e_qiclass_qiid] DEFAULT (0) ,
	[classname] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[classen] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[classdes] [nvarchar] (500) COLLATE Chinese_PRC_CI_AS NULL ,
	[parentid] [int] NOT NULL CONSTRAINT [DF_e_qiclass_parentid] DEFAULT (0) ,
	[depth] [int] NOT NULL CONSTRAINT [DF_e_qiclass_depth] DEFAULT (0) ,
	[parentpath] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[sortid] [int] NOT NULL CONSTRAINT [DF_e_qiclass_sortid] DEFAULT (0) ,
	[isrefer] [bit] NOT NULL CONSTRAINT [DF_e_qiclass_isrefer] DEFAULT (0) ,
	[referurl] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_qiclass] WITH NOCHECK ADD
	CONSTRAINT [PK_e_qiclass] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- PDF files of pages, for text extraction (admin/Pdfmanage.aspx, jquery/PdfProcess.aspx)
CREATE TABLE [dbo].[e_pdf] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[qiid] [int] NOT NULL CONSTRAINT [DF_e_pdf_qiid] DEFAULT (0) ,
	[editionid] [int] NOT NULL CONSTRAINT [DF_e_pdf_editionid] DEFAULT (0) ,
	[pname] [nvarchar] (200) COLLATE Chinese_PRC_CI_AS NULL ,
	[pcontent] [ntext] COLLATE Chinese_PRC_CI_AS NULL ,
	[pdfpath] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[textpath] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[isextract] [bit] NOT NULL CONSTRAINT [DF_e_pdf_isextract] DEFAULT (0) ,
	[addtime] [datetime] NULL CONSTRAINT [DF_e_pdf_addtime] DEFAULT (getdate())
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_pdf] WITH NOCHECK ADD
	CONSTRAINT [PK_e_pdf] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- text blocks extracted from a PDF (E_pdfconbll.Insert)
CREATE TABLE [dbo].[e_pdfcon] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[pdfid] [int] NOT NULL CONSTRAINT [DF_e_pdfcon_pdfid] DEFAULT (0) ,
	[qiid] [int] NOT NULL CONSTRAINT [DF_e_pdfcon_qiid] DEFAULT (0) ,
	[editionid] [int] NOT NULL CONSTRAINT [DF_e_pdfcon_editionid] DEFAULT (0) ,
	[title] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[content] [ntext] COLLATE Chinese_PRC_CI_AS NULL ,
	[flag] [int] NOT NULL CONSTRAINT [DF_e_pdfcon_flag] DEFAULT (0) ,
	[addtime] [datetime] NULL CONSTRAINT [DF_e_pdfcon_addtime] DEFAULT (getdate())
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_pdfcon] WITH NOCHECK ADD
	CONSTRAINT [PK_e_pdfcon] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- pictures extracted from a PDF (E_pdfpicbll.Insert)
CREATE TABLE [dbo].[e_pdfpic] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[pdfid] [int] NOT NULL CONSTRAINT [DF_e_pdfpic_pdfid] DEFAULT (0) ,
	[picpath] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[tmppath] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[flag] [int] NOT NULL CONSTRAINT [DF_e_pdfpic_flag] DEFAULT (0) ,
	[addtime] [datetime] NULL CONSTRAINT [DF_e_pdfpic_addtime] DEFAULT (getdate())
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_pdfpic] WITH NOCHECK ADD
	CONSTRAINT [PK_e_pdfpic] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- ===================================== 文章 =====================================

-- 文章内容 (article content). e_news.infoid -> mvc_info.id. isshow defaults to 1: the front end only shows
-- articles with isshow=1 and Mvc_info.Insert does not set it.
-- classname, infowords, infourl, istv, inputer, lanmu_fine, fehnewsid, cmsdepth: the news-site copy that
-- Mvc_newsbll.Insert_mvcinfo/Update_mvcinfo/Update_Info write (through DBIP) when isintime is on.
-- Added by the upgrade pages, kept with their types: goods (Update_57; default 0 for new rows),
-- pretitle, nexttitle (Update_57_2), sortid (Update_58), doccode (Update_60_6).
CREATE TABLE [dbo].[mvc_info] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[title] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[jiantitle] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[subtitle] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[waptitle] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[content] [ntext] COLLATE Chinese_PRC_CI_AS NULL ,
	[waplayouts] [ntext] COLLATE Chinese_PRC_CI_AS NULL ,
	[froms] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[fromsurl] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[author] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[reporter] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[editer] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[auditor] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[keywords] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[hits] [int] NOT NULL CONSTRAINT [DF_mvc_info_hits] DEFAULT (0) ,
	[referurl] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[isrefer] [bit] NOT NULL CONSTRAINT [DF_mvc_info_isrefer] DEFAULT (0) ,
	[istop] [bit] NOT NULL CONSTRAINT [DF_mvc_info_istop] DEFAULT (0) ,
	[istj] [bit] NOT NULL CONSTRAINT [DF_mvc_info_istj] DEFAULT (0) ,
	[ispic] [bit] NOT NULL CONSTRAINT [DF_mvc_info_ispic] DEFAULT (0) ,
	[isonepic] [bit] NOT NULL CONSTRAINT [DF_mvc_info_isonepic] DEFAULT (0) ,
	[showtype] [int] NOT NULL CONSTRAINT [DF_mvc_info_showtype] DEFAULT (0) ,
	[picsmall] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[picsmall2] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[picsmall3] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[dyzid] [varchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[sdyzid] [varchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[tvurl] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[isshow] [bit] NOT NULL CONSTRAINT [DF_mvc_info_isshow] DEFAULT (1) ,
	[iscms] [int] NOT NULL CONSTRAINT [DF_mvc_info_iscms] DEFAULT (0) ,
	[intime] [int] NOT NULL CONSTRAINT [DF_mvc_info_intime] DEFAULT (0) ,
	[innewsid] [int] NOT NULL CONSTRAINT [DF_mvc_info_innewsid] DEFAULT (0) ,
	[prelink] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[nextlink] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[classname] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[infowords] [nvarchar] (500) COLLATE Chinese_PRC_CI_AS NULL ,
	[infourl] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[istv] [bit] NOT NULL CONSTRAINT [DF_mvc_info_istv] DEFAULT (0) ,
	[inputer] [int] NOT NULL CONSTRAINT [DF_mvc_info_inputer] DEFAULT (0) ,
	[lanmu_fine] [int] NOT NULL CONSTRAINT [DF_mvc_info_lanmu_fine] DEFAULT (0) ,
	[fehnewsid] [int] NOT NULL CONSTRAINT [DF_mvc_info_fehnewsid] DEFAULT (0) ,
	[cmsdepth] [int] NOT NULL CONSTRAINT [DF_mvc_info_cmsdepth] DEFAULT (0) ,
	[addtime] [datetime] NULL CONSTRAINT [DF_mvc_info_addtime] DEFAULT (getdate()) ,
	[edittime] [datetime] NULL CONSTRAINT [DF_mvc_info_edittime] DEFAULT (getdate()) ,
	[goods] [int] NULL CONSTRAINT [DF_mvc_info_goods] DEFAULT (0) ,
	[pretitle] [nvarchar] (160) COLLATE Chinese_PRC_CI_AS NULL ,
	[nexttitle] [nvarchar] (160) COLLATE Chinese_PRC_CI_AS NULL ,
	[sortid] [int] NULL ,
	[doccode] [varchar] (80) COLLATE Chinese_PRC_CI_AS NULL
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[mvc_info] WITH NOCHECK ADD
	CONSTRAINT [PK_mvc_info] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 文章的期/版面/分类 (placement of an article); infoid -> mvc_info.id, qiid -> e_eachqi.id,
-- classid -> e_class.id, qiclid -> e_qiclass.id
CREATE TABLE [dbo].[e_news] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[classid] [int] NOT NULL CONSTRAINT [DF_e_news_classid] DEFAULT (0) ,
	[qiclid] [int] NOT NULL CONSTRAINT [DF_e_news_qiclid] DEFAULT (0) ,
	[infoid] [int] NOT NULL CONSTRAINT [DF_e_news_infoid] DEFAULT (0) ,
	[qiid] [int] NOT NULL CONSTRAINT [DF_e_news_qiid] DEFAULT (0) ,
	[issuedate] [datetime] NULL ,
	[editionids] [varchar] (500) COLLATE Chinese_PRC_CI_AS NULL ,
	[addtime] [datetime] NULL CONSTRAINT [DF_e_news_addtime] DEFAULT (getdate())
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_news] WITH NOCHECK ADD
	CONSTRAINT [PK_e_news] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 文章-版面 (article on page, n:m); newsid -> e_news.id, editionid -> e_eachedition.id
CREATE TABLE [dbo].[e_newsban] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[newsid] [int] NOT NULL CONSTRAINT [DF_e_newsban_newsid] DEFAULT (0) ,
	[editionid] [int] NOT NULL CONSTRAINT [DF_e_newsban_editionid] DEFAULT (0)
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_newsban] WITH NOCHECK ADD
	CONSTRAINT [PK_e_newsban] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO
CREATE INDEX [e_newsban_newsid] ON [dbo].[e_newsban]([newsid]) ON [PRIMARY]
GO
CREATE INDEX [e_newsban_editionid] ON [dbo].[e_newsban]([editionid]) ON [PRIMARY]
GO

-- 新闻分类 (news-centre categories tree)
CREATE TABLE [dbo].[e_class] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[classname] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[classen] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[classdes] [nvarchar] (500) COLLATE Chinese_PRC_CI_AS NULL ,
	[parentid] [int] NOT NULL CONSTRAINT [DF_e_class_parentid] DEFAULT (0) ,
	[depth] [int] NOT NULL CONSTRAINT [DF_e_class_depth] DEFAULT (0) ,
	[parentpath] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[sortid] [int] NOT NULL CONSTRAINT [DF_e_class_sortid] DEFAULT (0) ,
	[isrefer] [bit] NOT NULL CONSTRAINT [DF_e_class_isrefer] DEFAULT (0) ,
	[referurl] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_class] WITH NOCHECK ADD
	CONSTRAINT [PK_e_class] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 文章图片 (pictures of an article; infoid 0 until the article is saved)
CREATE TABLE [dbo].[mvc_infopic] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[infoid] [int] NOT NULL CONSTRAINT [DF_mvc_infopic_infoid] DEFAULT (0) ,
	[picurl] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[flag] [int] NOT NULL CONSTRAINT [DF_mvc_infopic_flag] DEFAULT (0) ,
	[addtime] [datetime] NULL CONSTRAINT [DF_mvc_infopic_addtime] DEFAULT (getdate())
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[mvc_infopic] WITH NOCHECK ADD
	CONSTRAINT [PK_mvc_infopic] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 评论 (comments and replies: parentid -> e_ping.id). pagename, newstitle, issuedate: Update_55_2;
-- scoreall: Update_60_5.
CREATE TABLE [dbo].[e_ping] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[qiid] [int] NOT NULL CONSTRAINT [DF_e_ping_qiid] DEFAULT (0) ,
	[editionid] [int] NOT NULL CONSTRAINT [DF_e_ping_editionid] DEFAULT (0) ,
	[newsid] [int] NOT NULL CONSTRAINT [DF_e_ping_newsid] DEFAULT (0) ,
	[userid] [int] NOT NULL CONSTRAINT [DF_e_ping_userid] DEFAULT (0) ,
	[parentid] [int] NOT NULL CONSTRAINT [DF_e_ping_parentid] DEFAULT (0) ,
	[plsign] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[pltitle] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[pldetail] [ntext] COLLATE Chinese_PRC_CI_AS NULL ,
	[plip] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[plfrom] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[plgood] [int] NOT NULL CONSTRAINT [DF_e_ping_plgood] DEFAULT (0) ,
	[istj] [bit] NOT NULL CONSTRAINT [DF_e_ping_istj] DEFAULT (0) ,
	[isshen] [bit] NOT NULL CONSTRAINT [DF_e_ping_isshen] DEFAULT (0) ,
	[hits] [int] NOT NULL CONSTRAINT [DF_e_ping_hits] DEFAULT (0) ,
	[typeid] [int] NOT NULL CONSTRAINT [DF_e_ping_typeid] DEFAULT (0) ,
	[point] [int] NOT NULL CONSTRAINT [DF_e_ping_point] DEFAULT (0) ,
	[addtime] [datetime] NULL CONSTRAINT [DF_e_ping_addtime] DEFAULT (getdate()) ,
	[pagename] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[newstitle] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL ,
	[issuedate] [varchar] (30) COLLATE Chinese_PRC_CI_AS NULL ,
	[scoreall] [int] NULL
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_ping] WITH NOCHECK ADD
	CONSTRAINT [PK_e_ping] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 文章评分汇总 (article rating summary, E_sconewsbll.addAverage_news / E_pinfonewsbll.GetNewsFen)
CREATE TABLE [dbo].[e_sconews] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[newsid] [int] NOT NULL CONSTRAINT [DF_e_sconews_newsid] DEFAULT (0) ,
	[point] [int] NOT NULL CONSTRAINT [DF_e_sconews_point] DEFAULT (0) ,
	[average] [decimal](4,2) NOT NULL CONSTRAINT [DF_e_sconews_average] DEFAULT (0) ,
	[reads] [int] NOT NULL CONSTRAINT [DF_e_sconews_reads] DEFAULT (0) ,
	[addtime] [datetime] NULL CONSTRAINT [DF_e_sconews_addtime] DEFAULT (getdate())
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_sconews] WITH NOCHECK ADD
	CONSTRAINT [PK_e_sconews] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 版面评分 (page star ratings, E_scoeditionbll.Insert)
CREATE TABLE [dbo].[e_scoedition] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[editionid] [int] NOT NULL CONSTRAINT [DF_e_scoedition_editionid] DEFAULT (0) ,
	[userid] [int] NOT NULL CONSTRAINT [DF_e_scoedition_userid] DEFAULT (0) ,
	[point] [int] NOT NULL CONSTRAINT [DF_e_scoedition_point] DEFAULT (0) ,
	[addtime] [datetime] NULL CONSTRAINT [DF_e_scoedition_addtime] DEFAULT (getdate())
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_scoedition] WITH NOCHECK ADD
	CONSTRAINT [PK_e_scoedition] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 投稿 (reader submissions)
CREATE TABLE [dbo].[e_article] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[title] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[content] [ntext] COLLATE Chinese_PRC_CI_AS NULL ,
	[fordoc] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[contact] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[tel] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[email] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[sendmail] [int] NOT NULL CONSTRAINT [DF_e_article_sendmail] DEFAULT (0) ,
	[isread] [bit] NOT NULL CONSTRAINT [DF_e_article_isread] DEFAULT (0) ,
	[addtime] [datetime] NULL CONSTRAINT [DF_e_article_addtime] DEFAULT (getdate())
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_article] WITH NOCHECK ADD
	CONSTRAINT [PK_e_article] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 跨域CMS推送设置 (external CMS push, E_cmssetbll.Cmsset; no row = not configured)
CREATE TABLE [dbo].[e_cmsset] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[cataurl] [varchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[posturl] [varchar] (255) COLLATE Chinese_PRC_CI_AS NULL
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_cmsset] WITH NOCHECK ADD
	CONSTRAINT [PK_e_cmsset] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 新闻网站的文章索引 (news-site index: class -> infoid; read and written through DBIP when isintime is on)
CREATE TABLE [dbo].[mvc_news] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[bigclassid] [int] NOT NULL CONSTRAINT [DF_mvc_news_bigclassid] DEFAULT (0) ,
	[classid] [int] NOT NULL CONSTRAINT [DF_mvc_news_classid] DEFAULT (0) ,
	[faclassid] [int] NOT NULL CONSTRAINT [DF_mvc_news_faclassid] DEFAULT (0) ,
	[infoid] [int] NOT NULL CONSTRAINT [DF_mvc_news_infoid] DEFAULT (0) ,
	[addtime] [datetime] NULL CONSTRAINT [DF_mvc_news_addtime] DEFAULT (getdate())
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[mvc_news] WITH NOCHECK ADD
	CONSTRAINT [PK_mvc_news] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 新闻网站的分类 (news-site categories, read through DBIP when isintime is on)
CREATE TABLE [dbo].[mvc_class] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[classname] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[classen] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[parentid] [int] NOT NULL CONSTRAINT [DF_mvc_class_parentid] DEFAULT (0) ,
	[depth] [int] NOT NULL CONSTRAINT [DF_mvc_class_depth] DEFAULT (0) ,
	[parentpath] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[sortid] [int] NOT NULL CONSTRAINT [DF_mvc_class_sortid] DEFAULT (0)
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[mvc_class] WITH NOCHECK ADD
	CONSTRAINT [PK_mvc_class] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- ===================================== 网站: 设置, 模板, 链接, 广告, 单页 =====================================

-- 网站设置: one row, id 1 (E_settingbll.Sitesetting). mwidth is the old run_type (Update_60: renamed, then
-- int NULL), issort the old isarea (Update_58), editor from Update_50, m_style from Update_57_2.
-- SiteSetting.aspx also keeps ispage, ismaster, isintime, iscms, isuserlogin, isuserstyle, isCC, isNoAgent,
-- isAllowIP, isdatesort as "name:0/1" pairs in mulattr; iscms, isintime, isuserlogin, isdatesort are also
-- columns of their own (read by Sitesetting).
CREATE TABLE [dbo].[e_setting] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[sitename] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[sitedom] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[e_type] [int] NOT NULL CONSTRAINT [DF_e_setting_e_type] DEFAULT (1) ,
	[mwidth] [int] NULL ,
	[e_style] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[logo] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[logotype] [int] NOT NULL CONSTRAINT [DF_e_setting_logotype] DEFAULT (0) ,
	[issort] [bit] NOT NULL CONSTRAINT [DF_e_setting_issort] DEFAULT (0) ,
	[icp] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[declaration] [nvarchar] (500) COLLATE Chinese_PRC_CI_AS NULL ,
	[iscopy] [bit] NOT NULL CONSTRAINT [DF_e_setting_iscopy] DEFAULT (0) ,
	[copytype] [int] NOT NULL CONSTRAINT [DF_e_setting_copytype] DEFAULT (0) ,
	[isping] [bit] NOT NULL CONSTRAINT [DF_e_setting_isping] DEFAULT (0) ,
	[isshen] [bit] NOT NULL CONSTRAINT [DF_e_setting_isshen] DEFAULT (0) ,
	[ismobile] [bit] NOT NULL CONSTRAINT [DF_e_setting_ismobile] DEFAULT (0) ,
	[isfee] [bit] NOT NULL CONSTRAINT [DF_e_setting_isfee] DEFAULT (0) ,
	[pwidth] [int] NOT NULL CONSTRAINT [DF_e_setting_pwidth] DEFAULT (0) ,
	[pheight] [int] NOT NULL CONSTRAINT [DF_e_setting_pheight] DEFAULT (0) ,
	[defaultpage] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[qualitynum] [int] NOT NULL CONSTRAINT [DF_e_setting_qualitynum] DEFAULT (0) ,
	[mulattr] [nvarchar] (500) COLLATE Chinese_PRC_CI_AS NULL ,
	[iscms] [int] NOT NULL CONSTRAINT [DF_e_setting_iscms] DEFAULT (0) ,
	[isintime] [int] NOT NULL CONSTRAINT [DF_e_setting_isintime] DEFAULT (0) ,
	[isuserlogin] [int] NOT NULL CONSTRAINT [DF_e_setting_isuserlogin] DEFAULT (0) ,
	[isdatesort] [int] NOT NULL CONSTRAINT [DF_e_setting_isdatesort] DEFAULT (0) ,
	[editor] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[m_style] [varchar] (20) COLLATE Chinese_PRC_CI_AS NULL
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_setting] WITH NOCHECK ADD
	CONSTRAINT [PK_e_setting] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 模板 (skins: typeid 1 PC, 2 mobile; classen = skin folder)
CREATE TABLE [dbo].[e_moban] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[typeid] [int] NOT NULL CONSTRAINT [DF_e_moban_typeid] DEFAULT (1) ,
	[classname] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[classen] [varchar] (30) COLLATE Chinese_PRC_CI_AS NULL ,
	[classdes] [nvarchar] (500) COLLATE Chinese_PRC_CI_AS NULL ,
	[sortid] [int] NOT NULL CONSTRAINT [DF_e_moban_sortid] DEFAULT (0)
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_moban] WITH NOCHECK ADD
	CONSTRAINT [PK_e_moban] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 友情链接 (links)
CREATE TABLE [dbo].[e_link] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[linkname] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[linkurl] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[linklogo] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[linktype] [int] NOT NULL CONSTRAINT [DF_e_link_linktype] DEFAULT (0) ,
	[linkpage] [int] NOT NULL CONSTRAINT [DF_e_link_linkpage] DEFAULT (0) ,
	[hits] [int] NOT NULL CONSTRAINT [DF_e_link_hits] DEFAULT (0) ,
	[addtime] [datetime] NULL CONSTRAINT [DF_e_link_addtime] DEFAULT (getdate())
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_link] WITH NOCHECK ADD
	CONSTRAINT [PK_e_link] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 广告位 (ad slots, classen e.g. sideleft)
CREATE TABLE [dbo].[mvc_adtype] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[classname] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[classen] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[classdes] [nvarchar] (500) COLLATE Chinese_PRC_CI_AS NULL ,
	[adwidth] [int] NOT NULL CONSTRAINT [DF_mvc_adtype_adwidth] DEFAULT (0) ,
	[adheight] [int] NOT NULL CONSTRAINT [DF_mvc_adtype_adheight] DEFAULT (0) ,
	[sortid] [int] NOT NULL CONSTRAINT [DF_mvc_adtype_sortid] DEFAULT (0)
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[mvc_adtype] WITH NOCHECK ADD
	CONSTRAINT [PK_mvc_adtype] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 广告 (ads; typeid -> mvc_adtype.id)
CREATE TABLE [dbo].[mvc_ad] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[typeid] [int] NOT NULL CONSTRAINT [DF_mvc_ad_typeid] DEFAULT (0) ,
	[adtitle] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[adfile] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[adlink] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[adwidth] [int] NOT NULL CONSTRAINT [DF_mvc_ad_adwidth] DEFAULT (0) ,
	[adheight] [int] NOT NULL CONSTRAINT [DF_mvc_ad_adheight] DEFAULT (0) ,
	[addes] [nvarchar] (500) COLLATE Chinese_PRC_CI_AS NULL ,
	[hits] [int] NOT NULL CONSTRAINT [DF_mvc_ad_hits] DEFAULT (0) ,
	[addtime] [datetime] NULL CONSTRAINT [DF_mvc_ad_addtime] DEFAULT (getdate())
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[mvc_ad] WITH NOCHECK ADD
	CONSTRAINT [PK_mvc_ad] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 页面标题/关键字/描述 (SEO; classid 1 = home page, Mvc_seobll.Homeseo; 2 = inner pages)
CREATE TABLE [dbo].[mvc_seo] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[classid] [int] NOT NULL CONSTRAINT [DF_mvc_seo_classid] DEFAULT (0) ,
	[title] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[keywords] [nvarchar] (500) COLLATE Chinese_PRC_CI_AS NULL ,
	[description] [nvarchar] (1000) COLLATE Chinese_PRC_CI_AS NULL
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[mvc_seo] WITH NOCHECK ADD
	CONSTRAINT [PK_mvc_seo] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 公司信息: one row, id 1 (admin/Companyinfo.aspx, AboutController)
CREATE TABLE [dbo].[mvc_companyinfo] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[companyname] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[simname] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[address] [nvarchar] (200) COLLATE Chinese_PRC_CI_AS NULL ,
	[postcode] [varchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,
	[tel] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[fax] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[email] [varchar] (100) COLLATE Chinese_PRC_CI_AS NULL
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[mvc_companyinfo] WITH NOCHECK ADD
	CONSTRAINT [PK_mvc_companyinfo] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 单页 (about-us pages tree)
CREATE TABLE [dbo].[mvc_corp] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[classname] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[classen] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[classkey] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[classdes] [nvarchar] (500) COLLATE Chinese_PRC_CI_AS NULL ,
	[content] [ntext] COLLATE Chinese_PRC_CI_AS NULL ,
	[map1] [nvarchar] (500) COLLATE Chinese_PRC_CI_AS NULL ,
	[map2] [nvarchar] (500) COLLATE Chinese_PRC_CI_AS NULL ,
	[picurl] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[parentid] [int] NOT NULL CONSTRAINT [DF_mvc_corp_parentid] DEFAULT (0) ,
	[depth] [int] NOT NULL CONSTRAINT [DF_mvc_corp_depth] DEFAULT (0) ,
	[parentpath] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[sortid] [int] NOT NULL CONSTRAINT [DF_mvc_corp_sortid] DEFAULT (0) ,
	[isrefer] [bit] NOT NULL CONSTRAINT [DF_mvc_corp_isrefer] DEFAULT (0) ,
	[isshow] [bit] NOT NULL CONSTRAINT [DF_mvc_corp_isshow] DEFAULT (1) ,
	[referurl] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[mvc_corp] WITH NOCHECK ADD
	CONSTRAINT [PK_mvc_corp] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 单页图片 (pictures of about-us pages; corpid 0 until the page is saved)
CREATE TABLE [dbo].[mvc_corppic] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[corpid] [int] NOT NULL CONSTRAINT [DF_mvc_corppic_corpid] DEFAULT (0) ,
	[picurl] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[flag] [int] NOT NULL CONSTRAINT [DF_mvc_corppic_flag] DEFAULT (0) ,
	[addtime] [datetime] NULL CONSTRAINT [DF_mvc_corppic_addtime] DEFAULT (getdate())
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[mvc_corppic] WITH NOCHECK ADD
	CONSTRAINT [PK_mvc_corppic] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 地区 (regions tree). areaid is not an identity: Cityadd inserts Mvc_area.Maxareaid()+1 itself.
CREATE TABLE [dbo].[mvc_area] (
	[areaid] [int] NOT NULL ,
	[cnname] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[pinyin] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[parentid] [int] NOT NULL CONSTRAINT [DF_mvc_area_parentid] DEFAULT (0) ,
	[depth] [int] NOT NULL CONSTRAINT [DF_mvc_area_depth] DEFAULT (0) ,
	[parentpath] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[sortid] [int] NOT NULL CONSTRAINT [DF_mvc_area_sortid] DEFAULT (0)
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[mvc_area] WITH NOCHECK ADD
	CONSTRAINT [PK_mvc_area] PRIMARY KEY CLUSTERED
	(
		[areaid]
	) ON [PRIMARY]
GO

-- 本地区域 (local areas tree; LocalAreaadd reads the new areaid back with @@identity)
CREATE TABLE [dbo].[mvc_city] (
	[areaid] [int] IDENTITY (1, 1) NOT NULL ,
	[cnname] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[pinyin] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[parentid] [int] NOT NULL CONSTRAINT [DF_mvc_city_parentid] DEFAULT (0) ,
	[depth] [int] NOT NULL CONSTRAINT [DF_mvc_city_depth] DEFAULT (0) ,
	[parentpath] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[sortid] [int] NOT NULL CONSTRAINT [DF_mvc_city_sortid] DEFAULT (0)
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[mvc_city] WITH NOCHECK ADD
	CONSTRAINT [PK_mvc_city] PRIMARY KEY CLUSTERED
	(
		[areaid]
	) ON [PRIMARY]
GO

-- ===================================== 邮件订阅 =====================================

-- 订阅读者 (e-mail subscribers)
CREATE TABLE [dbo].[e_reader] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[chenname] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[email] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[issend] [bit] NOT NULL CONSTRAINT [DF_e_reader_issend] DEFAULT (0) ,
	[isvalid] [bit] NOT NULL CONSTRAINT [DF_e_reader_isvalid] DEFAULT (0) ,
	[isding] [bit] NOT NULL CONSTRAINT [DF_e_reader_isding] DEFAULT (1) ,
	[isdui] [bit] NOT NULL CONSTRAINT [DF_e_reader_isdui] DEFAULT (0) ,
	[isupdateemail] [bit] NOT NULL CONSTRAINT [DF_e_reader_isupdateemail] DEFAULT (0) ,
	[addtime] [datetime] NULL CONSTRAINT [DF_e_reader_addtime] DEFAULT (getdate())
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_reader] WITH NOCHECK ADD
	CONSTRAINT [PK_e_reader] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 订阅邮件 (mailings); emailnum = last reader id sent (Dingyuesend)
CREATE TABLE [dbo].[e_body] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[adminid] [int] NOT NULL CONSTRAINT [DF_e_body_adminid] DEFAULT (0) ,
	[fromemail] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[fromchen] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[toemail] [nvarchar] (500) COLLATE Chinese_PRC_CI_AS NULL ,
	[passwd] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[title] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[bodystr] [ntext] COLLATE Chinese_PRC_CI_AS NULL ,
	[addfile] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[bodycode] [varchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,
	[htmltype] [int] NOT NULL CONSTRAINT [DF_e_body_htmltype] DEFAULT (0) ,
	[issend] [bit] NOT NULL CONSTRAINT [DF_e_body_issend] DEFAULT (0) ,
	[istxt] [bit] NOT NULL CONSTRAINT [DF_e_body_istxt] DEFAULT (0) ,
	[emailnum] [int] NOT NULL CONSTRAINT [DF_e_body_emailnum] DEFAULT (0) ,
	[addtime] [datetime] NULL CONSTRAINT [DF_e_body_addtime] DEFAULT (getdate())
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_body] WITH NOCHECK ADD
	CONSTRAINT [PK_e_body] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 发送邮箱 (SMTP account per administrator)
CREATE TABLE [dbo].[e_smtp] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[adminid] [int] NOT NULL CONSTRAINT [DF_e_smtp_adminid] DEFAULT (0) ,
	[issystemsmtp] [bit] NOT NULL CONSTRAINT [DF_e_smtp_issystemsmtp] DEFAULT (0) ,
	[smtpchen] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[smtpemail] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[smtpserver] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[smtppass] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_smtp] WITH NOCHECK ADD
	CONSTRAINT [PK_e_smtp] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- ===================================== 会员, 套餐, 订单 =====================================

-- 会员级别 (member levels; 2 = the level given to new members by account/reg and admin/Useradd)
CREATE TABLE [dbo].[mvc_userjb] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[jbname] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[haoadd] [bit] NOT NULL CONSTRAINT [DF_mvc_userjb_haoadd] DEFAULT (0) ,
	[haoedit] [bit] NOT NULL CONSTRAINT [DF_mvc_userjb_haoedit] DEFAULT (0) ,
	[haodel] [bit] NOT NULL CONSTRAINT [DF_mvc_userjb_haodel] DEFAULT (0) ,
	[haomove] [bit] NOT NULL CONSTRAINT [DF_mvc_userjb_haomove] DEFAULT (0) ,
	[haofp] [bit] NOT NULL CONSTRAINT [DF_mvc_userjb_haofp] DEFAULT (0) ,
	[ismanage] [bit] NOT NULL CONSTRAINT [DF_mvc_userjb_ismanage] DEFAULT (0) ,
	[delmanage] [bit] NOT NULL CONSTRAINT [DF_mvc_userjb_delmanage] DEFAULT (0)
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[mvc_userjb] WITH NOCHECK ADD
	CONSTRAINT [PK_mvc_userjb] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 会员登录 (member accounts). Mvc_userbll.Insert(username, pwd, que, ans, issys, ischeck, jbid, ip):
-- issys is user_type, ischeck is user_state (the issys/ischeck columns are kept in case the library names them).
CREATE TABLE [dbo].[mvc_user] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[user_en] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[user_pwd] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[user_que] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[user_ans] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[user_type] [int] NOT NULL CONSTRAINT [DF_mvc_user_user_type] DEFAULT (0) ,
	[user_state] [int] NOT NULL CONSTRAINT [DF_mvc_user_user_state] DEFAULT (0) ,
	[jbid] [int] NOT NULL CONSTRAINT [DF_mvc_user_jbid] DEFAULT (0) ,
	[issys] [bit] NOT NULL CONSTRAINT [DF_mvc_user_issys] DEFAULT (0) ,
	[ischeck] [bit] NOT NULL CONSTRAINT [DF_mvc_user_ischeck] DEFAULT (0) ,
	[lastip] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[lasttime] [datetime] NULL CONSTRAINT [DF_mvc_user_lasttime] DEFAULT (getdate()) ,
	[logins] [int] NOT NULL CONSTRAINT [DF_mvc_user_logins] DEFAULT (0) ,
	[addtime] [datetime] NULL CONSTRAINT [DF_mvc_user_addtime] DEFAULT (getdate())
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[mvc_user] WITH NOCHECK ADD
	CONSTRAINT [PK_mvc_user] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO
CREATE INDEX [mvc_user_user_en] ON [dbo].[mvc_user]([user_en]) ON [PRIMARY]
GO

-- 会员资料 (member profiles, 1:1 mvc_user via userid). packageid/starttime/endtime as Update_56 (Logmanage.aspx.cs)
-- leaves them; birthday, sex, hangye, zhiwu, xueli from Update_55.
CREATE TABLE [dbo].[mvc_userreg] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[userid] [int] NOT NULL CONSTRAINT [DF_mvc_userreg_userid] DEFAULT (0) ,
	[usernick] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[realname] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[cityid] [int] NOT NULL CONSTRAINT [DF_mvc_userreg_cityid] DEFAULT (0) ,
	[citypath] [varchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[cityname] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[userclass] [int] NOT NULL CONSTRAINT [DF_mvc_userreg_userclass] DEFAULT (0) ,
	[usersfz] [varchar] (30) COLLATE Chinese_PRC_CI_AS NULL ,
	[contact] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[email] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[tel] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[fax] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[mobile] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[address] [nvarchar] (200) COLLATE Chinese_PRC_CI_AS NULL ,
	[postcode] [varchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,
	[userqq] [varchar] (30) COLLATE Chinese_PRC_CI_AS NULL ,
	[userweb] [varchar] (200) COLLATE Chinese_PRC_CI_AS NULL ,
	[userlogo] [varchar] (200) COLLATE Chinese_PRC_CI_AS NULL ,
	[hits] [int] NOT NULL CONSTRAINT [DF_mvc_userreg_hits] DEFAULT (0) ,
	[packageid] [varchar] (120) COLLATE Chinese_PRC_CI_AS NULL ,
	[starttime] [varchar] (500) COLLATE Chinese_PRC_CI_AS NULL ,
	[endtime] [varchar] (500) COLLATE Chinese_PRC_CI_AS NULL ,
	[addtime] [datetime] NULL CONSTRAINT [DF_mvc_userreg_addtime] DEFAULT (getdate()) ,
	[birthday] [datetime] NULL ,
	[sex] [tinyint] NULL ,
	[hangye] [tinyint] NULL ,
	[zhiwu] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[xueli] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[mvc_userreg] WITH NOCHECK ADD
	CONSTRAINT [PK_mvc_userreg] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO
CREATE INDEX [mvc_userreg_userid] ON [dbo].[mvc_userreg]([userid]) ON [PRIMARY]
GO

-- 会员微信绑定: as admin/Update_60_2.aspx.cs creates it
CREATE TABLE [dbo].[mvc_userweixin] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[userid] [int] NULL ,
	[openid] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[nickname] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[sex] [tinyint] NULL ,
	[city] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[province] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[country] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[headimgurl] [varchar] (200) COLLATE Chinese_PRC_CI_AS NULL ,
	[privilege] [varchar] (300) COLLATE Chinese_PRC_CI_AS NULL ,
	[unionid] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[mvc_userweixin] WITH NOCHECK ADD
	CONSTRAINT [PK_mvc_userweixin] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO
CREATE INDEX [mvc_userweixin_userid] ON [dbo].[mvc_userweixin]([userid]) ON [PRIMARY]
GO

-- 套餐 (reading packages)
CREATE TABLE [dbo].[e_package] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[pname] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[pfee] [decimal](10,2) NOT NULL CONSTRAINT [DF_e_package_pfee] DEFAULT (0) ,
	[pdes] [nvarchar] (500) COLLATE Chinese_PRC_CI_AS NULL ,
	[daypre] [int] NOT NULL CONSTRAINT [DF_e_package_daypre] DEFAULT (0) ,
	[daypredes] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[daynext] [int] NOT NULL CONSTRAINT [DF_e_package_daynext] DEFAULT (0) ,
	[daynextdes] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[pfixed] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[sortid] [int] NOT NULL CONSTRAINT [DF_e_package_sortid] DEFAULT (0)
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_package] WITH NOCHECK ADD
	CONSTRAINT [PK_e_package] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 订单 (orders; status 1 = paid). status: Update_55_3; zonger, payway: Update_60_2.
CREATE TABLE [dbo].[e_order] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[ordernum] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[userid] [int] NOT NULL CONSTRAINT [DF_e_order_userid] DEFAULT (0) ,
	[packageid] [int] NOT NULL CONSTRAINT [DF_e_order_packageid] DEFAULT (0) ,
	[addtime] [datetime] NULL CONSTRAINT [DF_e_order_addtime] DEFAULT (getdate()) ,
	[paytime] [datetime] NULL ,
	[status] [tinyint] NULL CONSTRAINT [DF_e_order_status] DEFAULT (0) ,
	[zonger] [decimal](10,2) NULL ,
	[payway] [tinyint] NULL
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_order] WITH NOCHECK ADD
	CONSTRAINT [PK_e_order] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- e_fapiao, mvc_log, e_card: as admin/Update_60_3.aspx.cs creates them
-- 发票 (invoice request per order)
CREATE TABLE [dbo].[e_fapiao] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[userid] [int] NULL ,
	[orderid] [int] NULL ,
	[companyname] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[shuihao] [varchar] (32) COLLATE Chinese_PRC_CI_AS NULL ,
	[contact] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[address] [nvarchar] (120) COLLATE Chinese_PRC_CI_AS NULL ,
	[mobile] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[remark] [nvarchar] (500) COLLATE Chinese_PRC_CI_AS NULL ,
	[addtime] [datetime] NULL
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_fapiao] WITH NOCHECK ADD
	CONSTRAINT [PK_e_fapiao] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 充值卡 (prepaid cards; orderid 0 = unused)
CREATE TABLE [dbo].[e_card] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[cardnum] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[cardfee] [decimal](8,2) NULL ,
	[orderid] [int] NULL
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_card] WITH NOCHECK ADD
	CONSTRAINT [PK_e_card] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- ===================================== 管理员, 权限, 菜单, 日志 =====================================

-- 后台菜单 (admin menu tree). id is not an identity: Adminmenuadd inserts Mvc_adminmenu.Maxid()+1 itself.
-- referurl is relative to the admin folder.
CREATE TABLE [dbo].[mvc_adminmenu] (
	[id] [int] NOT NULL ,
	[classname] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[classen] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[classdes] [nvarchar] (500) COLLATE Chinese_PRC_CI_AS NULL ,
	[parentid] [int] NOT NULL CONSTRAINT [DF_mvc_adminmenu_parentid] DEFAULT (0) ,
	[depth] [int] NOT NULL CONSTRAINT [DF_mvc_adminmenu_depth] DEFAULT (0) ,
	[parentpath] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[sortid] [int] NOT NULL CONSTRAINT [DF_mvc_adminmenu_sortid] DEFAULT (0) ,
	[isrefer] [bit] NOT NULL CONSTRAINT [DF_mvc_adminmenu_isrefer] DEFAULT (0) ,
	[referurl] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[mvc_adminmenu] WITH NOCHECK ADD
	CONSTRAINT [PK_mvc_adminmenu] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 管理级别 (admin rights levels; menus = comma list of mvc_adminmenu ids)
CREATE TABLE [dbo].[mvc_adminjb] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[jbname] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[haosee] [bit] NOT NULL CONSTRAINT [DF_mvc_adminjb_haosee] DEFAULT (0) ,
	[haoadd] [bit] NOT NULL CONSTRAINT [DF_mvc_adminjb_haoadd] DEFAULT (0) ,
	[haoedit] [bit] NOT NULL CONSTRAINT [DF_mvc_adminjb_haoedit] DEFAULT (0) ,
	[haomove] [bit] NOT NULL CONSTRAINT [DF_mvc_adminjb_haomove] DEFAULT (0) ,
	[haodel] [bit] NOT NULL CONSTRAINT [DF_mvc_adminjb_haodel] DEFAULT (0) ,
	[adminsee] [bit] NOT NULL CONSTRAINT [DF_mvc_adminjb_adminsee] DEFAULT (0) ,
	[adminadd] [bit] NOT NULL CONSTRAINT [DF_mvc_adminjb_adminadd] DEFAULT (0) ,
	[adminedit] [bit] NOT NULL CONSTRAINT [DF_mvc_adminjb_adminedit] DEFAULT (0) ,
	[admindel] [bit] NOT NULL CONSTRAINT [DF_mvc_adminjb_admindel] DEFAULT (0) ,
	[ismanage] [bit] NOT NULL CONSTRAINT [DF_mvc_adminjb_ismanage] DEFAULT (0) ,
	[menus] [varchar] (1000) COLLATE Chinese_PRC_CI_AS NULL
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[mvc_adminjb] WITH NOCHECK ADD
	CONSTRAINT [PK_mvc_adminjb] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 管理员 (administrators; jbid -> mvc_adminjb.id). adminpass = MD5 (lower-case hex) of the 32-character
-- MD5 hex that the login form posts. The inputdate of the first row is the install date (trial period).
CREATE TABLE [dbo].[mvc_admin] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[adminuser] [varchar] (80) COLLATE Chinese_PRC_CI_AS NULL ,
	[adminname] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[adminpass] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[jbid] [int] NOT NULL CONSTRAINT [DF_mvc_admin_jbid] DEFAULT (0) ,
	[inputdate] [datetime] NULL CONSTRAINT [DF_mvc_admin_inputdate] DEFAULT (getdate()) ,
	[editdate] [datetime] NULL CONSTRAINT [DF_mvc_admin_editdate] DEFAULT (getdate()) ,
	[lasttime] [datetime] NULL CONSTRAINT [DF_mvc_admin_lasttime] DEFAULT (getdate())
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[mvc_admin] WITH NOCHECK ADD
	CONSTRAINT [PK_mvc_admin] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 日志 (admin log)
CREATE TABLE [dbo].[mvc_log] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[logtype] [tinyint] NULL ,
	[logjb] [tinyint] NULL ,
	[username] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[cururl] [varchar] (150) COLLATE Chinese_PRC_CI_AS NULL ,
	[fromurl] [varchar] (150) COLLATE Chinese_PRC_CI_AS NULL ,
	[logcon] [ntext] COLLATE Chinese_PRC_CI_AS NULL ,
	[addtime] [datetime] NULL
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[mvc_log] WITH NOCHECK ADD
	CONSTRAINT [PK_mvc_log] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- 单一登录 (single sign-on key and member URL; at most one row, none until admin/SSO.aspx saves one)
CREATE TABLE [dbo].[e_signon] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[signkey] [varchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[userurl] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
	[lasttime] [datetime] NULL CONSTRAINT [DF_e_signon_lasttime] DEFAULT (getdate())
) ON [PRIMARY]
GO
ALTER TABLE [dbo].[e_signon] WITH NOCHECK ADD
	CONSTRAINT [PK_e_signon] PRIMARY KEY CLUSTERED
	(
		[id]
	) ON [PRIMARY]
GO

-- =====================================================================================================
-- Rows a new site needs. Identity tables are filled in order, so their first rows get ids 1, 2, 3 ...
-- =====================================================================================================

-- 网站设置 (row id 1). sitename is the licensed paper name of this build (FeiShareLibrary.Data.Bkname).
INSERT INTO [dbo].[e_setting] ([sitename],[sitedom],[e_type],[mwidth],[e_style],[logo],[logotype],[issort],[icp],[declaration],[iscopy],[copytype],[isping],[isshen],[ismobile],[isfee],[pwidth],[pheight],[defaultpage],[qualitynum],[mulattr],[iscms],[isintime],[isuserlogin],[isdatesort],[editor],[m_style])
VALUES (N'示例新闻快报',N'',1,640,N'red',N'',0,0,N'',N'',0,0,1,0,0,0,1000,1400,N'',90,N'ispage:0,ismaster:0,isintime:0,iscms:0,isuserlogin:0,isuserstyle:0,isCC:0,isNoAgent:0,isAllowIP:0,isdatesort:0',0,0,0,0,'tinymce','mobile')
GO

-- 模板: the PC skin 'red' (Skins/red)
INSERT INTO [dbo].[e_moban] ([typeid],[classname],[classen],[classdes],[sortid]) VALUES (1,N'红色经典','red',N'红色经典风格的电脑版模板',1)
GO

-- 首页标题 (classid 1 = home page); the admin page only accepts titles holding the licensed paper name
INSERT INTO [dbo].[mvc_seo] ([classid],[title],[keywords],[description]) VALUES (1,N'示例新闻快报 - 数字报刊',N'示例新闻快报,数字报,电子报',N'示例新闻快报数字报刊')
GO

-- 公司信息 (row id 1, filled in later in admin/Companyinfo.aspx)
INSERT INTO [dbo].[mvc_companyinfo] ([companyname],[simname],[address],[postcode],[tel],[fax],[email]) VALUES (N'',N'',N'','','','','')
GO

-- 年份 for the year drop-down of Termadd/Termedit (more can be added in admin/Yearmanage.aspx)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2010)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2011)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2012)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2013)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2014)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2015)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2016)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2017)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2018)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2019)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2020)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2021)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2022)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2023)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2024)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2025)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2026)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2027)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2028)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2029)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2030)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2031)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2032)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2033)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2034)
INSERT INTO [dbo].[e_year] ([years]) VALUES (2035)
GO

-- 会员级别: 2 is the level new members get (account/reg, admin/Useradd.aspx)
INSERT INTO [dbo].[mvc_userjb] ([jbname],[haoadd],[haoedit],[haodel],[haomove],[haofp],[ismanage],[delmanage]) VALUES (N'高级会员',0,0,0,0,0,0,0)
INSERT INTO [dbo].[mvc_userjb] ([jbname],[haoadd],[haoedit],[haodel],[haomove],[haofp],[ismanage],[delmanage]) VALUES (N'普通会员',0,0,0,0,0,0,0)
GO

-- 后台菜单: groups (ids 1-6, depth 1) and their pages (ids 7-44, depth 2, referurl relative to the admin folder)
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (1,N'报刊管理',N'paper',N'',0,1,N'0',1,0,N'')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (2,N'内容管理',N'content',N'',0,1,N'0',2,0,N'')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (3,N'网站设置',N'site',N'',0,1,N'0',3,0,N'')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (4,N'邮件订阅',N'mail',N'',0,1,N'0',4,0,N'')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (5,N'会员管理',N'member',N'',0,1,N'0',5,0,N'')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (6,N'系统管理',N'system',N'',0,1,N'0',6,0,N'')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (7,N'年份管理',N'',N'',1,2,N'0,1',1,1,N'Yearmanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (8,N'期数管理',N'',N'',1,2,N'0,1',2,1,N'Termmanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (9,N'添加期数',N'',N'',1,2,N'0,1',3,1,N'Termadd.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (10,N'版面管理',N'',N'',1,2,N'0,1',4,1,N'Editionmanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (11,N'添加版面',N'',N'',1,2,N'0,1',5,1,N'Editionadd.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (12,N'版面分类',N'',N'',1,2,N'0,1',6,1,N'Pageclassmanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (13,N'期目录',N'',N'',1,2,N'0,1',7,1,N'Qiclassmanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (14,N'热区管理',N'',N'',1,2,N'0,1',8,1,N'Hotmanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (15,N'PDF管理',N'',N'',1,2,N'0,1',9,1,N'Pdfmanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (16,N'文章管理',N'',N'',2,2,N'0,2',1,1,N'Newsmanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (17,N'添加文章',N'',N'',2,2,N'0,2',2,1,N'Newsadd.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (18,N'文章分类',N'',N'',2,2,N'0,2',3,1,N'Classmanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (19,N'评论管理',N'',N'',2,2,N'0,2',4,1,N'Commentmanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (20,N'投稿管理',N'',N'',2,2,N'0,2',5,1,N'Tougaomanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (21,N'网站设置',N'',N'',3,2,N'0,3',1,1,N'SiteSetting.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (22,N'网站标题设置',N'',N'',3,2,N'0,3',2,1,N'Seomanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (23,N'公司信息',N'',N'',3,2,N'0,3',3,1,N'Companyinfo.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (24,N'单页管理',N'',N'',3,2,N'0,3',4,1,N'Corpmanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (25,N'添加模板',N'',N'',3,2,N'0,3',5,1,N'Mobanadd.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (26,N'友情链接',N'',N'',3,2,N'0,3',6,1,N'Linksmanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (27,N'广告管理',N'',N'',3,2,N'0,3',7,1,N'ADmanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (28,N'广告位管理',N'',N'',3,2,N'0,3',8,1,N'Adtypemanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (29,N'地区管理',N'',N'',3,2,N'0,3',9,1,N'Citymanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (30,N'订阅读者',N'',N'',4,2,N'0,4',1,1,N'Dingyuemanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (31,N'邮件管理',N'',N'',4,2,N'0,4',2,1,N'Dingyueemailmanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (32,N'写邮件',N'',N'',4,2,N'0,4',3,1,N'Dingyueemail.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (33,N'发送邮箱设置',N'',N'',4,2,N'0,4',4,1,N'Dingyuesetup.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (34,N'会员管理',N'',N'',5,2,N'0,5',1,1,N'Usermanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (35,N'添加会员',N'',N'',5,2,N'0,5',2,1,N'Useradd.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (36,N'会员级别',N'',N'',5,2,N'0,5',3,1,N'Userjbmanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (37,N'套餐管理',N'',N'',5,2,N'0,5',4,1,N'Packagemanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (38,N'订单管理',N'',N'',5,2,N'0,5',5,1,N'Ordermanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (39,N'管理员管理',N'',N'',6,2,N'0,6',1,1,N'Adminmanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (40,N'管理级别',N'',N'',6,2,N'0,6',2,1,N'Adminjbmanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (41,N'后台菜单',N'',N'',6,2,N'0,6',3,1,N'Adminmenumanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (42,N'修改密码',N'',N'',6,2,N'0,6',4,1,N'Adminpass.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (43,N'日志管理',N'',N'',6,2,N'0,6',5,1,N'Logmanage.aspx')
INSERT INTO [dbo].[mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (44,N'重启应用',N'',N'',6,2,N'0,6',6,1,N'ResetApplication.aspx')
GO

-- 管理级别: 1 超级管理员 (every right, every menu), 2 编辑 (content rights, the 报刊管理 and 内容管理 menus)
INSERT INTO [dbo].[mvc_adminjb] ([jbname],[haosee],[haoadd],[haoedit],[haomove],[haodel],[adminsee],[adminadd],[adminedit],[admindel],[ismanage],[menus]) VALUES (N'超级管理员',1,1,1,1,1,1,1,1,1,1,'1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24,25,26,27,28,29,30,31,32,33,34,35,36,37,38,39,40,41,42,43,44')
INSERT INTO [dbo].[mvc_adminjb] ([jbname],[haosee],[haoadd],[haoedit],[haomove],[haodel],[adminsee],[adminadd],[adminedit],[admindel],[ismanage],[menus]) VALUES (N'编辑',1,1,1,1,1,0,0,0,0,0,'1,2,7,8,9,10,11,12,13,14,15,16,17,18,19,20')
GO

-- 管理员 admin, password admin888: the login form posts md5('admin888') = 7fef6171469e80d32c0559f88b377245 and the
-- program stores md5 of that hex string. inputdate is the install date from which the trial period is counted.
INSERT INTO [dbo].[mvc_admin] ([adminuser],[adminname],[adminpass],[jbid],[inputdate],[editdate],[lasttime]) VALUES ('admin',N'管理员','0b77520f93de693bdab0060746e38165',1,getdate(),getdate(),getdate())
GO
