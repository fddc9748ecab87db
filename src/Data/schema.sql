-- Coactivos Predial: tables and seeds. Applied at every start-up; each statement is idempotent.

CREATE TABLE IF NOT EXISTS usuarios (
    id serial PRIMARY KEY,
    login varchar(10) NOT NULL UNIQUE,
    nombre varchar(40),
    dir varchar(40),
    tel varchar(15),
    correo varchar(40),
    nivel int NOT NULL DEFAULT 1,
    municipio int NOT NULL DEFAULT 1,
    mun varchar(40),
    habilitado boolean NOT NULL DEFAULT true,
    clave text NOT NULL,
    usuario_creo varchar(40)
);
-- admin / 123 (BCrypt hash)
INSERT INTO usuarios (login, nombre, nivel, municipio, mun, habilitado, clave, usuario_creo)
VALUES ('admin', 'Administrador', 2, 1, 'Predial_Wellemex', true,
        '$2a$11$3JweBSLEoL7PzeloGEA0huBJE4vTLUglQOxRGFotQYmUcqALhqkkq', 'admin')
ON CONFLICT (login) DO NOTHING;

CREATE TABLE IF NOT EXISTS tipos_id (
    id int PRIMARY KEY,
    nombre varchar(40) NOT NULL
);
INSERT INTO tipos_id (id, nombre) VALUES
    (1, 'Cedula Ciudadania'), (2, 'Tarjeta Identidad'), (3, 'Cedula Extranjeria'), (4, 'Nit'),
    (6, 'Pasaporte'), (7, 'Carnet Diplomatico'), (9, 'Cedula Venezolana')
ON CONFLICT (id) DO NOTHING;

CREATE TABLE IF NOT EXISTS propietarios (
    id serial PRIMARY KEY,
    documento varchar(20) UNIQUE,
    tipo_id int NOT NULL DEFAULT 1,
    nombre varchar(100),
    tel varchar(15),
    correo varchar(60)
);

CREATE TABLE IF NOT EXISTS parametros (
    id int PRIMARY KEY,
    nombre varchar(80),
    ciudad varchar(40),
    dir varchar(60),
    nit varchar(15),
    correo varchar(60),
    tel varchar(15),
    cobra_adicional boolean NOT NULL DEFAULT false
);
INSERT INTO parametros (id, nombre, ciudad) VALUES (1, 'SECRETARIA DE HACIENDA', 'WELLEMEX')
ON CONFLICT (id) DO NOTHING;

CREATE TABLE IF NOT EXISTS estados_proc (
    id int PRIMARY KEY,
    nombre varchar(60) NOT NULL,
    porc numeric(6,2) NOT NULL DEFAULT 0
);
INSERT INTO estados_proc (id, nombre) VALUES
    (1, 'MANDAMIENTO DE PAGO'), (2, 'EMBARGO'), (3, 'TERMINADO')
ON CONFLICT (id) DO NOTHING;

CREATE TABLE IF NOT EXISTS importados (
    id serial PRIMARY KEY,
    codigo varchar(20),
    cedula varchar(20),
    nombre varchar(100),
    dir varchar(100),
    tipo int,
    avaluo real,
    area_tet int,
    area_con int,
    matricula varchar(20),
    estado int,
    municipio boolean,
    exento boolean,
    estrato varchar(5),
    zona varchar(5),
    desenglobo boolean
);

CREATE TABLE IF NOT EXISTS recaudo_externo (
    id serial PRIMARY KEY,
    comparendo varchar(30),
    infractor varchar(30),
    fecha timestamp,
    fecha_real varchar(30),
    hora varchar(20),
    efectivo double precision,
    cheque double precision,
    vlr_adicional double precision,
    tipo_rec int,
    otro varchar(30),
    cod_canal varchar(30),
    divipo varchar(30),
    recaudo double precision,
    descrip varchar(100),
    num_con varchar(30)
);

CREATE TABLE IF NOT EXISTS transacciones (
    transaccion serial PRIMARY KEY,
    tipo char(1) NOT NULL,
    fecha date NOT NULL DEFAULT CURRENT_DATE,
    cantidad int NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS predios (
    codigo varchar(20) PRIMARY KEY,
    tipo int,
    cedula varchar(20),
    nombre varchar(100),
    dir varchar(100),
    matricula varchar(20),
    zona varchar(5),
    estrato varchar(5),
    area_tet int NOT NULL DEFAULT 0,
    area_con int NOT NULL DEFAULT 0,
    avaluo numeric(16,2) NOT NULL DEFAULT 0,
    exento boolean NOT NULL DEFAULT false,
    municipio boolean NOT NULL DEFAULT false,
    estado int NOT NULL DEFAULT 1,
    desenglobo boolean NOT NULL DEFAULT false,
    vigencia int,
    fecha date,
    transaccion int
);

CREATE TABLE IF NOT EXISTS predio_propietarios (
    codigo varchar(20) NOT NULL,
    documento varchar(20) NOT NULL,
    PRIMARY KEY (codigo, documento)
);

CREATE TABLE IF NOT EXISTS documentos (
    id serial PRIMARY KEY,
    codigo_predial varchar(20),
    nombre varchar(40),
    fecha timestamp,
    archivo varchar(200)
);

CREATE TABLE IF NOT EXISTS persuasivos (
    id serial PRIMARY KEY,
    codigo varchar(20) NOT NULL,
    fecha date NOT NULL,
    valor numeric(16,2),
    transaccion int
);

CREATE TABLE IF NOT EXISTS procesos (
    id serial PRIMARY KEY,
    codigo varchar(20) NOT NULL,
    resolucion varchar(20),
    fecha_mdto date,
    estado int NOT NULL DEFAULT 1,
    fecha_proc date,
    valor numeric(16,2),
    transaccion int
);
