-- Test data: the companies and users that the tests name, a buyer dossier C01.BDOS.1 on the
-- procedure profile instance C01.PPI.1, the buyer's question PT1.PIM.120, and the counters past
-- those numbers.
INSERT INTO entity_document (entity_type, entity_key, xml) VALUES
    ('CompanyRef', 'sampleCompanyLda', '<CompanyRef Id="0" VersionNumber="1" Code="sampleCompanyLda" Name="Sample Company Lda" />'),
    ('CompanyRef', 'testcompanyLda', '<CompanyRef Id="0" VersionNumber="1" Code="testcompanyLda" Name="Test Company Lda" />'),
    ('CompanyRef', '200000024', '<CompanyRef Id="0" VersionNumber="1" Code="200000024" Name="Buyer Company" />'),
    ('CompanyRef', '200000032', '<CompanyRef Id="0" VersionNumber="1" Code="200000032" Name="Supplier Company" />'),
    ('UserRef', 'testuser', '<UserRef Id="0" VersionNumber="1" Code="testuser" Name="Test User" />'),
    ('UserRef', '1000124', '<UserRef Id="0" VersionNumber="1" Code="1000124" Name="Buyer User" />'),
    ('UserRef', '1000181', '<UserRef Id="0" VersionNumber="1" Code="1000181" Name="Supplier User" />'),
    ('ProcedureProfileInstance', 'C01.PPI.1', '<ProcedureProfileInstance Id="0" VersionNumber="2" CurrentDocUniqueName="Consulta" ProfileName="AjusteDireto" UniqueIdentifier="C01.PPI.1" />'),
    ('BuyerDossier', 'C01.BDOS.1', '<BuyerDossier Id="0" VersionNumber="1" Name="Seed dossier" PPI="C01.PPI.1" ProcedureCountryCode="PT" ProfileDocUniqueName="BuyerDossier" State="Approved" UniqueIdentifier="C01.BDOS.1" />'),
    ('MultipleChoiceQuestion', 'PT1.PIM.120', '<MultipleChoiceQuestion Id="0" VersionNumber="1" Content="Which certifications (if any) does your company have?" UniqueIdentifier="PT1.PIM.120"><Choices><Items><Choice Id="0" VersionNumber="0" Code="ISO9001" Content="ISO 9001" /><Choice Id="0" VersionNumber="0" Code="ISO14001" Content="ISO 14001" /><Choice Id="0" VersionNumber="0" Code="NONE" Content="None" /></Items></Choices></MultipleChoiceQuestion>');

INSERT INTO counter (name, value) VALUES ('PPI', 1), ('BDOS', 1);
