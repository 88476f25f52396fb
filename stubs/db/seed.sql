-- Seed for the PostgreSQL stand-in of SQL Server (stubs/db/start-db.sh): one company, one sysadmin user and the lookup
-- rows the jobs read by name or sign. Apply after the schema exists (the API creates it with EnsureCreated from the
-- model of Migrations/AppDbContextModelSnapshot.cs). Idempotent: fixed ids, ON CONFLICT DO NOTHING.
-- The department rows come from the model (HasData), not from here.

-- Company: the business every seeded row and the admin user belong to.
INSERT INTO "Us3r_1nv3ntory"."business" ("ID_bussines", "name", "address", "state", "create_date", "created_by")
VALUES ('11111111-1111-1111-1111-111111111111', 'Empresa Demo', 'Dirección Demo', true, now(), 'admin')
ON CONFLICT DO NOTHING;

-- Sysadmin user (Domain User.Sysadmin = true; login through AuthenticateUserQuery / POST /auth/login).
-- password = LegacyPasswordEncryptor.Encrypt("admin123"), i.e. the plain password is admin123.
INSERT INTO "Us3r_1nv3ntory"."user" ("id_user", "username", "password", "first_name", "last_name", "email",
                                     "sysadmin", "state", "id_bussines", "id_role")
VALUES ('22222222-2222-2222-2222-222222222222', 'admin', 'a7EJcbxzfyRxZWf3bvbvxA==', 'Administrador', 'Sistema',
        'admin@sisinventarios.local', true, true, '11111111-1111-1111-1111-111111111111', NULL)
ON CONFLICT DO NOTHING;

-- Inventory movement types: ExecuteStockOperationHandler picks them by name (IInventoryRepository.GetMovementTypesAsync).
INSERT INTO "Us3r_1nv3ntory"."type_movement_inventory" ("ID_type_movement_inventory", "name", "state")
VALUES ('33333333-3333-3333-3333-000000000001', 'Entradas', true),
       ('33333333-3333-3333-3333-000000000002', 'Ajustes', true),
       ('33333333-3333-3333-3333-000000000003', 'Salidas', true)
ON CONFLICT DO NOTHING;

-- Small-box movement types: GetTypeSmallBoxesHandler lists the active ones (ITypeSmallBoxRepository.GetAllActiveAsync),
-- AddSmallBoxMovementHandler reads the sign ("+" income, anything else expense), AdjustSmallBoxBalanceHandler takes the
-- adjustment type (GetAdjustmentTypeAsync: type "="); that one is inactive so the movement form does not offer it.
INSERT INTO "Us3r_1nv3ntory"."type_small_box" ("id_type_small_box", "description", "type", "state")
VALUES ('44444444-4444-4444-4444-000000000001', 'Ingreso', '+', true),
       ('44444444-4444-4444-4444-000000000002', 'Egreso', '-', true),
       ('44444444-4444-4444-4444-000000000003', 'Ajuste', '=', false)
ON CONFLICT DO NOTHING;

-- Payment types of the company: the payment-method list (IPaymentMethodRepository.GetAllActiveAsync) offers them and
-- RegisterSale stores the chosen one (SalePaymentInput.TypePaymentId); IsEfectivo marks cash.
INSERT INTO "Us3r_1nv3ntory"."type_payment" ("ID_type_payment", "ID_bussines", "name", "description", "is_efectivo",
                                             "quotas", "state", "create_date")
VALUES ('55555555-5555-5555-5555-000000000001', '11111111-1111-1111-1111-111111111111', 'Efectivo', 'Pago en efectivo',
        true, false, true, now()),
       ('55555555-5555-5555-5555-000000000002', '11111111-1111-1111-1111-111111111111', 'Tarjeta',
        'Pago con tarjeta', false, false, true, now())
ON CONFLICT DO NOTHING;

-- Permission type: a new screen (CreateScreenCommand) takes the first active type (IScreenRepository.CreateAsync).
INSERT INTO "Us3r_1nv3ntory"."type_permission" ("ID_type_permission", "name", "descrption", "state")
VALUES ('66666666-6666-6666-6666-000000000001', 'Pantallas', 'Pantallas del sistema', true)
ON CONFLICT DO NOTHING;

-- Repair service product: GetRepairProductIdQuery finds it by its code "REPARACION" (ISaleRepository.GetRepairProductIdAsync);
-- a sale's repair (SaleRepairInput) is billed with it and takes no stock.
INSERT INTO "Us3r_1nv3ntory".category ("ID_category", "ID_bussines", name, description, state)
VALUES ('77777777-7777-7777-7777-000000000001', '11111111-1111-1111-1111-111111111111', 'Servicios', 'Servicios', true)
ON CONFLICT DO NOTHING;
INSERT INTO "Us3r_1nv3ntory".product ("ID_product", "ID_category", code, name, description, state)
VALUES ('77777777-7777-7777-7777-000000000002', '77777777-7777-7777-7777-000000000001', 'REPARACION', 'Reparación',
        'Servicio de reparación', true)
ON CONFLICT DO NOTHING;
