/*
 * A schema migration for the workflow context that runs one raw SQL script to replace two code
 * columns with GUID keys. Up creates and seeds a catalogue table, adds a GUID column to projects,
 * and fills it by joining the old ProjectType value to the catalogue rows before dropping
 * ProjectType. It then gives each province a fresh GUID and copies the matching key onto each
 * request before dropping the old province code column. Each new column is filled before the
 * column it replaces is dropped, so the order of the script's steps matters.
 */
#pragma warning disable 1591
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;
using DAL.Workflow.ApplicationContext;

using System;

namespace Migrations.Workflow.Migrations
{
    /// <summary>
    /// These attributes bind the migration to WorkflowContext and give it the id string that EF
    /// Core uses to order and record applied migrations.
    /// </summary>
    [DbContext(typeof(WorkflowContext))]
    [Migration("20260514121006_addColuminWfMasterRequestFollowStatusCode")]
    public class addColuminWfMasterRequestFollowStatusCode : Migration
    {
        /// <summary>
        /// Runs the whole upgrade as a single SQL string. The GO lines split it into separate
        /// batches so that a column added by ALTER TABLE exists before a later batch reads or
        /// updates it.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The five INSERTs seed rows with fixed GUIDs, so a project whose ProjectType equals
            // one of them gets that CatalogueItemUid from the join. A project matching none keeps
            // a null value after ProjectType is dropped. The first cursor visits every province
            // code and writes a separate NEWID() value for each row. The second cursor visits only
            // requests with a non-null province code, looks up that province's key by code and
            // writes it to the request by RequestUID.
            migrationBuilder.Sql(@"
                        create table [Catalogue].CatalogueItem(
	                        CatalogueItemUid uniqueidentifier NOT NULL PRIMARY KEY,
	                        CatalogueItemName nvarchar(100) NOT NULL
                        );
                        INSERT INTO [Catalogue].CatalogueItem VALUES ('{f1dbc19b-50e5-434f-a7db-31b7788ee171}',N'ค่าแบบ');
                        INSERT INTO [Catalogue].CatalogueItem VALUES ('{8ceb92e2-f2eb-4ccf-81f4-8c651190ad1e}',N'ค่านำเที่ยว');
                        INSERT INTO [Catalogue].CatalogueItem VALUES ('{88131744-7e6b-4dcd-b44a-7a812c101b18}',N'ค่าติดตั้ง');
                        INSERT INTO [Catalogue].CatalogueItem VALUES ('{36cf4eff-f71a-4fc3-aae6-9c0ef930d931}',N'ค่านำเที่ยว CCTV');
                        INSERT INTO [Catalogue].CatalogueItem VALUES ('{23883d2b-dc69-4846-9059-b264b59cd8b6}',N'ค่านำเที่ยว PUMP');

                        ALTER TABLE [Workflow].PROJECT ADD 
                        [CatalogueItemUid] uniqueidentifier;
                        GO
                        update [Workflow].PROJECT set CatalogueItemUid = [Catalogue].CatalogueItem.CatalogueItemUid
                        from [Catalogue].CatalogueItem
                        inner join [Workflow].PROJECT on [Workflow].PROJECT.ProjectType = [Catalogue].CatalogueItem.CatalogueItemUid;
	                    ALTER TABLE [Workflow].PROJECT DROP COLUMN ProjectType;
				
		                Alter table MasterSD.Province Add 
		                GUID uniqueidentifier
		                DECLARE @ID uniqueidentifier
		                DECLARE @ProvinceCode as char(2)
		                DECLARE MY_CURSOR CURSOR 
		                LOCAL STATIC READ_ONLY FORWARD_ONLY
		                FOR 
		                SELECT Code 
		                FROM MasterSD.Province
		                OPEN MY_CURSOR
		                FETCH NEXT FROM MY_CURSOR INTO @ProvinceCode
		                WHILE @@FETCH_STATUS = 0
		                BEGIN
		                SET @ID = NEWID()
		                UPDATE  MasterSD.Province SET KEY1 = @ID WHERE Code = @ProvinceCode; 
		                FETCH NEXT FROM MY_CURSOR INTO @ProvinceCode
		                END 
		                CLOSE MY_CURSOR
		                DEALLOCATE MY_CURSOR

		                ALTER TABLE  [Workflow].WFMasterRequest ADD
		                CurrentFollowUserProvinceKey UNIQUEIDENTIFIER 
		                GO

		                DECLARE @Wfrequest as nvarchar(36)
		                DECLARE @Province as nvarchar(2)
		                DECLARE @GUIDProvince as nvarchar(36)
		                DECLARE MY_CURSOR CURSOR 
		                LOCAL STATIC READ_ONLY FORWARD_ONLY
		                FOR 
		                SELECT CurrentFollowUserProvinceCode, RequestUID  
		                FROM [Workflow].WFMasterRequest
		                WHERE CurrentFollowUserProvinceCode IS NOT NULL
		                OPEN MY_CURSOR
		                FETCH NEXT FROM MY_CURSOR INTO @Province, @Wfrequest
		                WHILE @@FETCH_STATUS = 0
		                BEGIN

		                SELECT @GUIDProvince = KEY1 
		                FROM MasterSD.Province 
		                WHERE Code = @Province;

		                UPDATE [Workflow].WFMasterRequest 
		                SET CurrentFollowUserProvinceKey = @GUIDProvince
		                WHERE RequestUID = @Wfrequest; 
		                FETCH NEXT FROM MY_CURSOR INTO @Province, @Wfrequest
		                END 
		                CLOSE MY_CURSOR
		                DEALLOCATE MY_CURSOR

	                    ALTER TABLE [Workflow].WFMasterRequest DROP COLUMN CurrentFollowUserProvinceCode
"
                    );
        }

        /// <summary>
        /// Removes only the two GUID columns that Up adds, by schema and table name.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
               name: "CatalogueItemUid",
               schema: "Workflow",
               table: "PROJECT");

            migrationBuilder.DropColumn(
               name: "CurrentFollowUserProvinceKey",
               schema: "Workflow",
               table: "WFMasterRequest");

        }
    }
}
