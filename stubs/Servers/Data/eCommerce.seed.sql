-- The e-commerce database's subscription view, as the service reads it. Times are UTC+8.
CREATE TABLE viw_order (
    memberIdno TEXT NOT NULL,
    strategyId TEXT NOT NULL,
    memberName TEXT NOT NULL,
    platform TEXT NOT NULL,
    sdt TEXT NOT NULL,
    edt TEXT NOT NULL
);
INSERT INTO viw_order VALUES ('A123456789', '1', '王小明', '策略致勝通', '2026-01-01 00:00:00', '2099-12-31 23:59:59');
INSERT INTO viw_order VALUES ('A123456789', '2', '王小明', '策略致勝通', '2026-01-01 00:00:00', '2099-12-31 23:59:59');
INSERT INTO viw_order VALUES ('A123456789', '3', '王小明', '策略致勝通', '2025-01-01 00:00:00', '2025-12-31 23:59:59');
INSERT INTO viw_order VALUES ('B223456789', '1', '陳大華', '策略致勝通', '2026-01-01 00:00:00', '2099-12-31 23:59:59');
INSERT INTO viw_order VALUES ('B223456789', '2', '陳大華', '其他平台', '2026-01-01 00:00:00', '2099-12-31 23:59:59');
INSERT INTO viw_order VALUES ('A123456789', '9', '王小明', '策略致勝通', '2026-01-01 00:00:00', '2099-12-31 23:59:59');
