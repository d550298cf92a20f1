/*
 * Creates the LogExceptionFiles table behind the LogExceptionFile entity: an identity key, a
 * required file name and paths, optional links to SystemMenu and WF_RequestType, and an index on
 * each link column. The column sizes and nullability here are what the entity must respect when
 * rows are saved.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using DAL.Workflow.ApplicationContext;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

#nullable disable

namespace Migrations.Workflow.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(WorkflowContext))]
    [Migration("20260310093000_AddTabelLogExceptionFile")]
    public partial class AddTabelLogExceptionFile : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // FileName is capped at 150 characters and SourceFile and DestinationFile at 250, and
            // longer values make the insert fail. CreationDate and ResolvedDate use datetime,
            // which rounds to about 1/300 of a second, so values read back can differ from those
            // written.
            migrationBuilder.CreateTable(
                name: "LogExceptionFiles",
                columns: table => new
                {
                    LogExceptionFilesCode = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    FileName = table.Column<string>(type: "nvarchar(150)", maxLength: 150, nullable: false),
                    EntityCode = table.Column<int>(type: "int", nullable: false),
                    AppModuleCode = table.Column<int>(type: "int", nullable: false),
                    RequestTypeCode = table.Column<int>(type: "int", nullable: true),
                    SystemMenuCode = table.Column<int>(type: "int", nullable: true),
                    Title = table.Column<string>(type: "nvarchar(150)", maxLength: 150, nullable: true),
                    ErrorMessage = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SourceFile = table.Column<string>(type: "nvarchar(250)", maxLength: 250, nullable: false),
                    DestinationFile = table.Column<string>(type: "nvarchar(250)", maxLength: 250, nullable: false),
                    SyncStatus = table.Column<byte>(type: "tinyint", nullable: false, defaultValue: (byte)0),
                    CreationDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    ResolvedDate = table.Column<DateTime>(type: "datetime", nullable: true)
                },
                constraints: table =>
                {
                    // The identity starts at 1 and steps by 1, so the store assigns
                    // LogExceptionFilesCode on insert and UnitOfWork.Commit can log it afterwards.
                    table.PrimaryKey("PK_LogExceptionFiles", x => x.LogExceptionFilesCode);
                    // Both link columns are nullable, so a row may name no menu or no request
                    // type; with no onDelete given, a menu or request type that rows still
                    // reference cannot be deleted.
                    table.ForeignKey(
                        name: "FK_LogExceptionFiles_SystemMenu",
                        column: x => x.SystemMenuCode,
                        principalTable: "SystemMenu",
                        principalColumn: "SystemMenuCode");
                    table.ForeignKey(
                        name: "FK_LogExceptionFiles_WF_RequestType",
                        column: x => x.RequestTypeCode,
                        principalTable: "WF_RequestType",
                        principalColumn: "RequestTypeCode");
                });

            // Each foreign-key column gets its own index, so joins and the checks made when a menu
            // or request type is deleted need not scan the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_LogExceptionFiles_RequestTypeCode",
                table: "LogExceptionFiles",
                column: "RequestTypeCode");

            migrationBuilder.CreateIndex(
                name: "IX_LogExceptionFiles_SystemMenuCode",
                table: "LogExceptionFiles",
                column: "SystemMenuCode");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back drops LogExceptionFiles and every row in it, so logged exception
            // records are lost.
            migrationBuilder.DropTable(
                name: "LogExceptionFiles");
        }
    }
}
