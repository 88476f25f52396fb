/*
 * Builds the database tables behind a per-business web storefront on top of the existing inventory
 * schema, and can remove them again. Up creates thirteen tables, each with a primary key and
 * foreign keys, then adds indexes once every table exists. Nearly every table hangs off a business
 * row, and the product-related tables hang off web_product. The creation order follows the foreign
 * keys, so every principal table exists before any table that points at it. Down drops the same
 * thirteen tables in the reverse dependency order, children before parents.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace SisInventarios.Infrastructure.Data.Migrations
{
    /// <inheritdoc />
    public partial class AddWebPortalTables : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Each table lives in the "Us3r_1nv3ntory" schema. Its foreign keys point at business,
            // category, product and product_status_price, so those tables must already exist in
            // that schema before Up runs. This table stores one row per logged request: path is
            // required, while referer and user_agent may be null. All three are capped at 500
            // characters, so a longer value makes the insert fail rather than being cut.
            migrationBuilder.CreateTable(
                name: "web_404_log",
                schema: "Us3r_1nv3ntory",
                columns: table => new
                {
                    ID_web_404_log = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ID_bussines = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    path = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: false),
                    referer = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: true),
                    timestamp = table.Column<DateTime>(type: "datetime2", nullable: false),
                    user_agent = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_web_404_log", x => x.ID_web_404_log);
                    // No onDelete is given, so the MigrationBuilder default of no action applies.
                    // A business that still has 404 rows cannot be deleted until those rows are
                    // removed first.
                    table.ForeignKey(
                        name: "FK_web_404_log_business_ID_bussines",
                        column: x => x.ID_bussines,
                        principalSchema: "Us3r_1nv3ntory",
                        principalTable: "business",
                        principalColumn: "ID_bussines");
                });

            // Each audit row records an int action and a required entity_type of up to 60
            // characters. The entity_id and ID_user columns have no foreign key, so the database
            // never checks them against any table. Audit rows therefore stay in place when the
            // entity or user they name is deleted.
            migrationBuilder.CreateTable(
                name: "web_audit_log",
                schema: "Us3r_1nv3ntory",
                columns: table => new
                {
                    ID_web_audit_log = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ID_bussines = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    action = table.Column<int>(type: "int", nullable: false),
                    changes_json = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    entity_id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    entity_type = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: false),
                    timestamp = table.Column<DateTime>(type: "datetime2", nullable: false),
                    ID_user = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_web_audit_log", x => x.ID_web_audit_log);
                    // As with the other no-action keys, this blocks deleting a business while it
                    // still has audit rows.
                    table.ForeignKey(
                        name: "FK_web_audit_log_business_ID_bussines",
                        column: x => x.ID_bussines,
                        principalSchema: "Us3r_1nv3ntory",
                        principalTable: "business",
                        principalColumn: "ID_bussines");
                });

            // Badges belong to one business and are created before web_product, because
            // web_product's ID_web_badge foreign key needs this table to exist. The color_hex and
            // text_color_hex columns hold at most nine characters each, for example "#" followed
            // by eight hex digits.
            migrationBuilder.CreateTable(
                name: "web_badge",
                schema: "Us3r_1nv3ntory",
                columns: table => new
                {
                    ID_web_badge = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ID_bussines = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    color_hex = table.Column<string>(type: "nvarchar(9)", maxLength: 9, nullable: true),
                    create_date = table.Column<DateTime>(type: "datetime2", nullable: false),
                    created_by = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    is_active = table.Column<bool>(type: "bit", nullable: false),
                    name = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: false),
                    sort_order = table.Column<int>(type: "int", nullable: false),
                    text_color_hex = table.Column<string>(type: "nvarchar(9)", maxLength: 9, nullable: true),
                    update_date = table.Column<DateTime>(type: "datetime2", nullable: true),
                    updated_by = table.Column<Guid>(type: "uniqueidentifier", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_web_badge", x => x.ID_web_badge);
                    // Because of the no-action rule, a badge row also pins its business in place.
                    // Deleting a badge still referenced by any web_product row fails as well,
                    // since that key has no cascade either.
                    table.ForeignKey(
                        name: "FK_web_badge_business_ID_bussines",
                        column: x => x.ID_bussines,
                        principalSchema: "Us3r_1nv3ntory",
                        principalTable: "business",
                        principalColumn: "ID_bussines");
                });

            // Brand rows are scoped to a business and stand alone: no other table in this
            // migration references them. Their name is required and capped at 120 characters, and
            // sort_order is a required int with no default.
            migrationBuilder.CreateTable(
                name: "web_brand",
                schema: "Us3r_1nv3ntory",
                columns: table => new
                {
                    ID_web_brand = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ID_bussines = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    create_date = table.Column<DateTime>(type: "datetime2", nullable: false),
                    is_active = table.Column<bool>(type: "bit", nullable: false),
                    link_url = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                    logo_path = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: true),
                    name = table.Column<string>(type: "nvarchar(120)", maxLength: 120, nullable: false),
                    sort_order = table.Column<int>(type: "int", nullable: false),
                    update_date = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_web_brand", x => x.ID_web_brand);
                    table.ForeignKey(
                        name: "FK_web_brand_business_ID_bussines",
                        column: x => x.ID_bussines,
                        principalSchema: "Us3r_1nv3ntory",
                        principalTable: "business",
                        principalColumn: "ID_bussines");
                });

            // Web categories are created before web_product, which requires one for every product.
            // Each row links a business to an inventory category through the required ID_category.
            // The meta_title and meta_description columns are limited to 70 and 170 characters,
            // and a longer string makes the insert or update fail.
            migrationBuilder.CreateTable(
                name: "web_category",
                schema: "Us3r_1nv3ntory",
                columns: table => new
                {
                    ID_web_category = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ID_bussines = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ID_category = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    color_hex = table.Column<string>(type: "nvarchar(9)", maxLength: 9, nullable: true),
                    create_date = table.Column<DateTime>(type: "datetime2", nullable: false),
                    created_by = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    hero_image_alt = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                    hero_image_path = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: true),
                    icon_key = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                    is_active = table.Column<bool>(type: "bit", nullable: false),
                    is_published = table.Column<bool>(type: "bit", nullable: false),
                    long_description = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    meta_description = table.Column<string>(type: "nvarchar(170)", maxLength: 170, nullable: true),
                    meta_title = table.Column<string>(type: "nvarchar(70)", maxLength: 70, nullable: true),
                    name = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: false),
                    short_description = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                    slogan = table.Column<string>(type: "nvarchar(120)", maxLength: 120, nullable: true),
                    slug = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: false),
                    sort_order = table.Column<int>(type: "int", nullable: false),
                    update_date = table.Column<DateTime>(type: "datetime2", nullable: true),
                    updated_by = table.Column<Guid>(type: "uniqueidentifier", nullable: true)
                },
                constraints: table =>
                {
                    // The key is the single column ID_web_category. Slug uniqueness is not part of
                    // the key; it is enforced later by the composite unique index on ID_bussines
                    // and slug.
                    table.PrimaryKey("PK_web_category", x => x.ID_web_category);
                    table.ForeignKey(
                        name: "FK_web_category_business_ID_bussines",
                        column: x => x.ID_bussines,
                        principalSchema: "Us3r_1nv3ntory",
                        principalTable: "business",
                        principalColumn: "ID_bussines");
                    // With no action on delete, an inventory category cannot be deleted while any
                    // web_category row still points at it.
                    table.ForeignKey(
                        name: "FK_web_category_category_ID_category",
                        column: x => x.ID_category,
                        principalSchema: "Us3r_1nv3ntory",
                        principalTable: "category",
                        principalColumn: "ID_category");
                });

            // Pages are scoped to a business, with a required title and slug, both up to 200
            // characters. The page_type column is a plain int with no check constraint limiting
            // its values. The unique index created further down keeps each slug distinct within
            // one business.
            migrationBuilder.CreateTable(
                name: "web_page",
                schema: "Us3r_1nv3ntory",
                columns: table => new
                {
                    ID_web_page = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ID_bussines = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    create_date = table.Column<DateTime>(type: "datetime2", nullable: false),
                    created_by = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    is_published = table.Column<bool>(type: "bit", nullable: false),
                    long_description = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    meta_description = table.Column<string>(type: "nvarchar(170)", maxLength: 170, nullable: true),
                    meta_title = table.Column<string>(type: "nvarchar(70)", maxLength: 70, nullable: true),
                    page_type = table.Column<int>(type: "int", nullable: false),
                    show_in_footer = table.Column<bool>(type: "bit", nullable: false),
                    slug = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: false),
                    sort_order = table.Column<int>(type: "int", nullable: false),
                    title = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: false),
                    update_date = table.Column<DateTime>(type: "datetime2", nullable: true),
                    updated_by = table.Column<Guid>(type: "uniqueidentifier", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_web_page", x => x.ID_web_page);
                    table.ForeignKey(
                        name: "FK_web_page_business_ID_bussines",
                        column: x => x.ID_bussines,
                        principalSchema: "Us3r_1nv3ntory",
                        principalTable: "business",
                        principalColumn: "ID_bussines");
                });

            // Each redirect maps from_slug to to_slug, both required and up to 300 characters, for
            // one business. The redirect_type column is an unconstrained int.
            migrationBuilder.CreateTable(
                name: "web_redirect",
                schema: "Us3r_1nv3ntory",
                columns: table => new
                {
                    ID_web_redirect = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ID_bussines = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    create_date = table.Column<DateTime>(type: "datetime2", nullable: false),
                    from_slug = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: false),
                    redirect_type = table.Column<int>(type: "int", nullable: false),
                    to_slug = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: false)
                },
                constraints: table =>
                {
                    // Nothing unique covers from_slug; the index on ID_bussines and from_slug
                    // created later is not unique. Two redirect rows with the same business and
                    // from_slug can therefore coexist.
                    table.PrimaryKey("PK_web_redirect", x => x.ID_web_redirect);
                    table.ForeignKey(
                        name: "FK_web_redirect_business_ID_bussines",
                        column: x => x.ID_bussines,
                        principalSchema: "Us3r_1nv3ntory",
                        principalTable: "business",
                        principalColumn: "ID_bussines");
                });

            // Holds site-wide settings for a business. Every column except the key is nullable, so
            // a row may exist with nothing but ID_bussines filled in. local_business_lat and
            // local_business_lng are stored as text of up to 30 characters, so the database
            // applies no numeric or range check to them.
            migrationBuilder.CreateTable(
                name: "web_seo_settings",
                schema: "Us3r_1nv3ntory",
                columns: table => new
                {
                    ID_bussines = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    default_meta_description = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                    default_og_image_path = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: true),
                    facebook_url = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                    instagram_url = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                    local_business_address = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: true),
                    local_business_hours = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                    local_business_lat = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    local_business_lng = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    organization_logo_path = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: true),
                    robots_txt_extra_rules = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    site_title = table.Column<string>(type: "nvarchar(120)", maxLength: 120, nullable: true),
                    site_title_separator = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    twitter_url = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                    update_date = table.Column<DateTime>(type: "datetime2", nullable: true),
                    updated_by = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    whatsapp_default_message = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: true),
                    whatsapp_number = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    youtube_url = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true)
                },
                constraints: table =>
                {
                    // ID_bussines is both the primary key and the foreign key here. That allows at
                    // most one settings row per business, and a second insert for the same
                    // business fails with a key violation.
                    table.PrimaryKey("PK_web_seo_settings", x => x.ID_bussines);
                    table.ForeignKey(
                        name: "FK_web_seo_settings_business_ID_bussines",
                        column: x => x.ID_bussines,
                        principalSchema: "Us3r_1nv3ntory",
                        principalTable: "business",
                        principalColumn: "ID_bussines");
                });

            // This is the central storefront product table. It is created after web_badge and
            // web_category because it references both, and before media, spec, related and home
            // config, which reference it. The columns web_price and offer_price are decimal(18,2),
            // so a value like 12.345 is stored with two decimals (12.35), and the largest
            // magnitude is 9999999999999999.99. The offer dates and offer_label are all nullable,
            // and no constraint ties them to offer_price.
            migrationBuilder.CreateTable(
                name: "web_product",
                schema: "Us3r_1nv3ntory",
                columns: table => new
                {
                    ID_web_product = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ID_bussines = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ID_product = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ID_product_status_price = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    ID_web_badge = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    ID_web_category = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    create_date = table.Column<DateTime>(type: "datetime2", nullable: false),
                    created_by = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    is_active = table.Column<bool>(type: "bit", nullable: false),
                    is_featured = table.Column<bool>(type: "bit", nullable: false),
                    is_published = table.Column<bool>(type: "bit", nullable: false),
                    long_description = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    meta_description = table.Column<string>(type: "nvarchar(170)", maxLength: 170, nullable: true),
                    meta_title = table.Column<string>(type: "nvarchar(70)", maxLength: 70, nullable: true),
                    name = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: false),
                    offer_end_date = table.Column<DateTime>(type: "datetime2", nullable: true),
                    offer_label = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                    offer_price = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    offer_start_date = table.Column<DateTime>(type: "datetime2", nullable: true),
                    short_description = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                    slogan = table.Column<string>(type: "nvarchar(120)", maxLength: 120, nullable: true),
                    slug = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: false),
                    sort_order = table.Column<int>(type: "int", nullable: false),
                    update_date = table.Column<DateTime>(type: "datetime2", nullable: true),
                    updated_by = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    web_price = table.Column<decimal>(type: "decimal(18,2)", nullable: true)
                },
                constraints: table =>
                {
                    // The key is the surrogate ID_web_product. The composite unique index added
                    // later keeps each slug unique within one business.
                    table.PrimaryKey("PK_web_product", x => x.ID_web_product);
                    table.ForeignKey(
                        name: "FK_web_product_business_ID_bussines",
                        column: x => x.ID_bussines,
                        principalSchema: "Us3r_1nv3ntory",
                        principalTable: "business",
                        principalColumn: "ID_bussines");
                    // Every web product must point at an inventory product. With no action on
                    // delete, that inventory product cannot be deleted while any web_product row
                    // still references it.
                    table.ForeignKey(
                        name: "FK_web_product_product_ID_product",
                        column: x => x.ID_product,
                        principalSchema: "Us3r_1nv3ntory",
                        principalTable: "product",
                        principalColumn: "ID_product");
                    // This key is nullable, so a web product may have no status-price row. When
                    // the column is set, the referenced row cannot be deleted while it is still in
                    // use.
                    table.ForeignKey(
                        name: "FK_web_product_product_status_price_ID_product_status_price",
                        column: x => x.ID_product_status_price,
                        principalSchema: "Us3r_1nv3ntory",
                        principalTable: "product_status_price",
                        principalColumn: "ID_product_status_price");
                    // Also nullable. A null value means the product has no badge, and the
                    // no-action rule blocks deleting a badge that any product still uses.
                    table.ForeignKey(
                        name: "FK_web_product_web_badge_ID_web_badge",
                        column: x => x.ID_web_badge,
                        principalSchema: "Us3r_1nv3ntory",
                        principalTable: "web_badge",
                        principalColumn: "ID_web_badge");
                    // This is a cascade: deleting a web_category also deletes its web_product
                    // rows. That in turn cascades to their media and spec rows. The whole delete
                    // fails, however, if any of those products is still referenced by
                    // web_product_related or by web_home_config's deal banner, because those keys
                    // use no action.
                    table.ForeignKey(
                        name: "FK_web_product_web_category_ID_web_category",
                        column: x => x.ID_web_category,
                        principalSchema: "Us3r_1nv3ntory",
                        principalTable: "web_category",
                        principalColumn: "ID_web_category",
                        onDelete: ReferentialAction.Cascade);
                });

            // Holds home-page content for a business, and it is created after web_product because
            // the deal banner column points at a product. stat_boxes is unbounded text, and the
            // database does not enforce any format on it.
            migrationBuilder.CreateTable(
                name: "web_home_config",
                schema: "Us3r_1nv3ntory",
                columns: table => new
                {
                    ID_bussines = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    deal_banner_web_product_id = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    brands_enabled = table.Column<bool>(type: "bit", nullable: false),
                    brands_title = table.Column<string>(type: "nvarchar(120)", maxLength: 120, nullable: true),
                    deal_banner_description = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: true),
                    deal_banner_eyebrow = table.Column<string>(type: "nvarchar(120)", maxLength: 120, nullable: true),
                    hero_background_image_path = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: true),
                    hero_cta_label = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                    hero_cta_url = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                    hero_description = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: true),
                    hero_eyebrow = table.Column<string>(type: "nvarchar(120)", maxLength: 120, nullable: true),
                    hero_title = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: true),
                    stat_boxes = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    update_date = table.Column<DateTime>(type: "datetime2", nullable: true),
                    updated_by = table.Column<Guid>(type: "uniqueidentifier", nullable: true)
                },
                constraints: table =>
                {
                    // As with web_seo_settings, keying on ID_bussines limits each business to at
                    // most one home configuration row.
                    table.PrimaryKey("PK_web_home_config", x => x.ID_bussines);
                    // This is the only business foreign key in this migration that cascades.
                    // Deleting a business removes its home configuration row automatically, while
                    // every other dependent table blocks the delete instead.
                    table.ForeignKey(
                        name: "FK_web_home_config_business_ID_bussines",
                        column: x => x.ID_bussines,
                        principalSchema: "Us3r_1nv3ntory",
                        principalTable: "business",
                        principalColumn: "ID_bussines",
                        onDelete: ReferentialAction.Cascade);
                    // This key is nullable, so the deal banner may be empty. With no action on
                    // delete, a web_product chosen as the deal banner cannot be deleted, even
                    // through a category cascade, until this column is cleared.
                    table.ForeignKey(
                        name: "FK_web_home_config_web_product_deal_banner_web_product_id",
                        column: x => x.deal_banner_web_product_id,
                        principalSchema: "Us3r_1nv3ntory",
                        principalTable: "web_product",
                        principalColumn: "ID_web_product");
                });

            // Each web product can have any number of media rows. media_path_base is required,
            // while thumbnail_path, alt_text and the float focal_x and focal_y columns may be
            // null. No constraint forces exactly one row per product to have is_main set.
            migrationBuilder.CreateTable(
                name: "web_product_media",
                schema: "Us3r_1nv3ntory",
                columns: table => new
                {
                    ID_web_product_media = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ID_web_product = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    alt_text = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                    create_date = table.Column<DateTime>(type: "datetime2", nullable: false),
                    focal_x = table.Column<double>(type: "float", nullable: true),
                    focal_y = table.Column<double>(type: "float", nullable: true),
                    is_main = table.Column<bool>(type: "bit", nullable: false),
                    media_path_base = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: false),
                    media_type = table.Column<int>(type: "int", nullable: false),
                    sort_order = table.Column<int>(type: "int", nullable: false),
                    thumbnail_path = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: true),
                    update_date = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_web_product_media", x => x.ID_web_product_media);
                    // Cascade: deleting a web_product deletes all of its media rows with it.
                    table.ForeignKey(
                        name: "FK_web_product_media_web_product_ID_web_product",
                        column: x => x.ID_web_product,
                        principalSchema: "Us3r_1nv3ntory",
                        principalTable: "web_product",
                        principalColumn: "ID_web_product",
                        onDelete: ReferentialAction.Cascade);
                });

            // This is a join table that links a web product to another web product, with a
            // sort_order for each pair.
            migrationBuilder.CreateTable(
                name: "web_product_related",
                schema: "Us3r_1nv3ntory",
                columns: table => new
                {
                    ID_web_product = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ID_related_web_product = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    sort_order = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key on both product ids allows any pair only once. For
                    // example, the pair A→B can be inserted a single time, while B→A is a separate
                    // and allowed row. The key also serves lookups by ID_web_product, since that
                    // column comes first.
                    table.PrimaryKey("PK_web_product_related", x => new { x.ID_web_product, x.ID_related_web_product });
                    // Both foreign keys target web_product and neither one cascades. Deleting a
                    // product that appears on either side of a pair fails until those pair rows
                    // are removed.
                    table.ForeignKey(
                        name: "FK_web_product_related_web_product_ID_related_web_product",
                        column: x => x.ID_related_web_product,
                        principalSchema: "Us3r_1nv3ntory",
                        principalTable: "web_product",
                        principalColumn: "ID_web_product");
                    table.ForeignKey(
                        name: "FK_web_product_related_web_product_ID_web_product",
                        column: x => x.ID_web_product,
                        principalSchema: "Us3r_1nv3ntory",
                        principalTable: "web_product",
                        principalColumn: "ID_web_product");
                });

            // Spec rows hold a required label (up to 120 characters) and value (up to 500) for one
            // product. group_name is optional, and sort_order is required.
            migrationBuilder.CreateTable(
                name: "web_product_spec",
                schema: "Us3r_1nv3ntory",
                columns: table => new
                {
                    ID_web_product_spec = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ID_web_product = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    group_name = table.Column<string>(type: "nvarchar(120)", maxLength: 120, nullable: true),
                    label = table.Column<string>(type: "nvarchar(120)", maxLength: 120, nullable: false),
                    sort_order = table.Column<int>(type: "int", nullable: false),
                    value = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_web_product_spec", x => x.ID_web_product_spec);
                    // Cascade: a product's spec rows are removed together with the product.
                    table.ForeignKey(
                        name: "FK_web_product_spec_web_product_ID_web_product",
                        column: x => x.ID_web_product,
                        principalSchema: "Us3r_1nv3ntory",
                        principalTable: "web_product",
                        principalColumn: "ID_web_product",
                        onDelete: ReferentialAction.Cascade);
                });

            // The indexes are created after every table exists. Single-column indexes cover the
            // foreign-key columns that do not already lead another index or a key, which speeds up
            // joins and the referential checks run when a principal row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_web_404_log_ID_bussines",
                schema: "Us3r_1nv3ntory",
                table: "web_404_log",
                column: "ID_bussines");

            migrationBuilder.CreateIndex(
                name: "IX_web_audit_log_ID_bussines",
                schema: "Us3r_1nv3ntory",
                table: "web_audit_log",
                column: "ID_bussines");

            migrationBuilder.CreateIndex(
                name: "IX_web_badge_ID_bussines",
                schema: "Us3r_1nv3ntory",
                table: "web_badge",
                column: "ID_bussines");

            migrationBuilder.CreateIndex(
                name: "IX_web_brand_ID_bussines",
                schema: "Us3r_1nv3ntory",
                table: "web_brand",
                column: "ID_bussines");

            // This unique index lets two businesses each use the slug "shoes". A second "shoes"
            // category within the same business is rejected. Because ID_bussines is the leading
            // column, this index also serves lookups by business, so no separate business index is
            // created for this table.
            migrationBuilder.CreateIndex(
                name: "IX_web_category_ID_bussines_slug",
                schema: "Us3r_1nv3ntory",
                table: "web_category",
                columns: new[] { "ID_bussines", "slug" },
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_web_category_ID_category",
                schema: "Us3r_1nv3ntory",
                table: "web_category",
                column: "ID_category");

            // This indexes the nullable deal banner key, so deleting a web_product can check
            // quickly whether any home configuration still points at it.
            migrationBuilder.CreateIndex(
                name: "IX_web_home_config_deal_banner_web_product_id",
                schema: "Us3r_1nv3ntory",
                table: "web_home_config",
                column: "deal_banner_web_product_id");

            // The same per-business slug uniqueness applies to pages as to categories and
            // products.
            migrationBuilder.CreateIndex(
                name: "IX_web_page_ID_bussines_slug",
                schema: "Us3r_1nv3ntory",
                table: "web_page",
                columns: new[] { "ID_bussines", "slug" },
                unique: true);

            // Web product slugs are unique within a business but may repeat across businesses, and
            // this index also covers lookups on ID_bussines alone.
            migrationBuilder.CreateIndex(
                name: "IX_web_product_ID_bussines_slug",
                schema: "Us3r_1nv3ntory",
                table: "web_product",
                columns: new[] { "ID_bussines", "slug" },
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_web_product_ID_product",
                schema: "Us3r_1nv3ntory",
                table: "web_product",
                column: "ID_product");

            migrationBuilder.CreateIndex(
                name: "IX_web_product_ID_product_status_price",
                schema: "Us3r_1nv3ntory",
                table: "web_product",
                column: "ID_product_status_price");

            migrationBuilder.CreateIndex(
                name: "IX_web_product_ID_web_badge",
                schema: "Us3r_1nv3ntory",
                table: "web_product",
                column: "ID_web_badge");

            migrationBuilder.CreateIndex(
                name: "IX_web_product_ID_web_category",
                schema: "Us3r_1nv3ntory",
                table: "web_product",
                column: "ID_web_category");

            migrationBuilder.CreateIndex(
                name: "IX_web_product_media_ID_web_product",
                schema: "Us3r_1nv3ntory",
                table: "web_product_media",
                column: "ID_web_product");

            // Only the second column of the related-product key needs its own index, because
            // ID_web_product already leads the composite primary key.
            migrationBuilder.CreateIndex(
                name: "IX_web_product_related_ID_related_web_product",
                schema: "Us3r_1nv3ntory",
                table: "web_product_related",
                column: "ID_related_web_product");

            migrationBuilder.CreateIndex(
                name: "IX_web_product_spec_ID_web_product",
                schema: "Us3r_1nv3ntory",
                table: "web_product_spec",
                column: "ID_web_product");

            // This index is not unique, so it speeds up finding redirects by business and source
            // slug without preventing duplicates.
            migrationBuilder.CreateIndex(
                name: "IX_web_redirect_ID_bussines_from_slug",
                schema: "Us3r_1nv3ntory",
                table: "web_redirect",
                columns: new[] { "ID_bussines", "from_slug" });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down drops tables in an order that respects the foreign keys. No table is dropped
            // while another remaining table still points at it, and each table's indexes are
            // dropped along with it. The referenced business, category, product and
            // product_status_price tables are left untouched.
            migrationBuilder.DropTable(
                name: "web_404_log",
                schema: "Us3r_1nv3ntory");

            migrationBuilder.DropTable(
                name: "web_audit_log",
                schema: "Us3r_1nv3ntory");

            migrationBuilder.DropTable(
                name: "web_brand",
                schema: "Us3r_1nv3ntory");

            // web_home_config goes before web_product because its deal banner column references
            // web_product.
            migrationBuilder.DropTable(
                name: "web_home_config",
                schema: "Us3r_1nv3ntory");

            migrationBuilder.DropTable(
                name: "web_page",
                schema: "Us3r_1nv3ntory");

            // Media, related and spec rows reference web_product, so these three tables are
            // dropped before it.
            migrationBuilder.DropTable(
                name: "web_product_media",
                schema: "Us3r_1nv3ntory");

            migrationBuilder.DropTable(
                name: "web_product_related",
                schema: "Us3r_1nv3ntory");

            migrationBuilder.DropTable(
                name: "web_product_spec",
                schema: "Us3r_1nv3ntory");

            migrationBuilder.DropTable(
                name: "web_redirect",
                schema: "Us3r_1nv3ntory");

            migrationBuilder.DropTable(
                name: "web_seo_settings",
                schema: "Us3r_1nv3ntory");

            // web_product is dropped only after every table that references it is gone. It must
            // also go before web_badge and web_category, which it references.
            migrationBuilder.DropTable(
                name: "web_product",
                schema: "Us3r_1nv3ntory");

            // Once web_product is gone, nothing references badges any more, so the table can be
            // dropped.
            migrationBuilder.DropTable(
                name: "web_badge",
                schema: "Us3r_1nv3ntory");

            // web_category is dropped last, after web_product, the only table that referenced it.
            migrationBuilder.DropTable(
                name: "web_category",
                schema: "Us3r_1nv3ntory");
        }
    }
}
