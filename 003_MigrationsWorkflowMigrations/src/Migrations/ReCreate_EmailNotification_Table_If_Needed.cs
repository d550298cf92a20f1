/*
 * EF Core migration for WorkflowContext that drops and recreates the WF_EmailNotification table,
 * only while it still has a RequestSignatureCode column, and then widens RequestCodes. Up sends
 * two raw SQL batches in order, and the second runs whatever the first decided. Down does nothing.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;
using DAL.Workflow.ApplicationContext;

namespace Migrations.Workflow.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(WorkflowContext))]
    [Migration("20260518083729_ReCreate_EmailNotification_Table_If_Needed")]
    public partial class ReCreate_EmailNotification_Table_If_Needed : Migration
    {
        /// <summary>
        /// The width change runs on every path, so the table must already exist even when the
        /// recreate block is skipped.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the recreated table has no RequestSignatureCode column, running this again
            // skips the block. When the block runs, every existing row is lost. The false argument
            // keeps the batch inside the migration transaction.
            migrationBuilder.Sql(@"IF EXISTS (
                    SELECT 1
                    FROM INFORMATION_SCHEMA.COLUMNS
                    WHERE TABLE_NAME = 'WF_EmailNotification'
                    AND COLUMN_NAME = 'RequestSignatureCode'
                )
                BEGIN
                   drop table WF_EmailNotification

   
                SET ANSI_NULLS ON

                SET QUOTED_IDENTIFIER ON

                CREATE TABLE [dbo].[WF_EmailNotification](
	                [EmailNotificationCode] [int] IDENTITY(1,1) NOT NULL,
	                [RequestTypeCode] [int] NOT NULL,
	                [NotificationDate] [datetime] NOT NULL,
	                [PendingCount] [int] NOT NULL,
	                [SendToUserCode] [int] NOT NULL,
	                [CcUsers] [nvarchar](50) NULL,
	                [BccUsers] [nvarchar](50) NULL,
	                [SendToLevel] [int] NOT NULL,
	                [PendingForSent] [bit] NOT NULL,
	                [SendEmailDate] [datetime] NULL,
	                [RequestCodes] [nvarchar](50) NULL,
	                [PendingOnEmployeeCode] [int] NULL,
                 CONSTRAINT [PK_WF_EmailNotification] PRIMARY KEY CLUSTERED 
                (
	                [EmailNotificationCode] ASC
                )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                ) ON [PRIMARY]

                ALTER TABLE [dbo].[WF_EmailNotification] ADD  CONSTRAINT [DF_WF_EmailNotification_PendingForSent_1]  DEFAULT ((0)) FOR [PendingForSent]

                EXEC sys.sp_addextendedproperty @name=N'MS_Description', @value=N'1: First Level , 2:Up Level' , @level0type=N'SCHEMA',@level0name=N'dbo', 
                @level1type=N'TABLE',@level1name=N'WF_EmailNotification', @level2type=N'COLUMN',@level2name=N'SendToLevel'
                END", false);

            // RequestCodes is created as nvarchar(50) above, so a freshly recreated table is
            // widened to 250 here as well.
            migrationBuilder.Sql(@"ALTER TABLE WF_EmailNotification
             ALTER COLUMN RequestCodes NVARCHAR(250);", false);
        }

        /// <summary>
        /// Left empty, so rolling back keeps the recreated table and the wider column.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }  
    }
}
