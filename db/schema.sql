-- The entity store: one XML document per entity or stored data contract, keyed by the
-- entity's type name and its business identifier (UniqueIdentifier, or Code for references).
CREATE TABLE entity_document (
    id bigserial PRIMARY KEY,
    entity_type text NOT NULL,
    entity_key text NOT NULL,
    xml text NOT NULL,
    UNIQUE (entity_type, entity_key)
);

-- The counters that new identifiers are drawn from (installation.name.value).
CREATE TABLE counter (
    name text PRIMARY KEY,
    value bigint NOT NULL
);
