-- The tests' own caravans and vehicles, put into the database of the site that test.sh serves.
INSERT INTO Caravans (Make, Model, LicenseWeight, GVM) VALUES
    ('Jurgens', 'Xplorer', 1200, 1500),
    ('Jurgens', 'Safari', 1100, 1400),
    ('JURGENS', 'Fleetline', 1000, 1300),
    ('Sprite', 'Swift', 900, 1200);
INSERT INTO Vehicles (Sref, Reference, Brand, "Range", Model, "Current", IntroDate, DiscDate, Type, Body, Mass, Gross, Load, TowCap) VALUES
    ('1', 'R1', 'Ford', 'Ranger', '2.2 TDCi XL', 'Y', '2012/01', '', 'LCV', 'DC', 2000, 3200, 1200, 3500),
    ('2', 'R2', 'Ford', 'Ranger', '3.2 TDCi Wildtrak', 'Y', '2015/06', '', 'LCV', 'DC', 2200, 3200, 1000, 3500),
    ('3', 'R3', 'Ford', 'Everest', '3.2 XLT', 'Y', '2016/02', '', 'SUV', 'SW', 2400, 3100, 700, 3000),
    ('4', 'R4', 'Toyota', 'Hilux', '2.8 GD-6 Raider', 'Y', '2016/03', '', 'LCV', 'DC', 2100, 3210, 1110, 3500),
    ('5', 'R5', 'Nissan', 'Navara', '2.5 dCi', 'Y', '2010/01', '', 'LCV', 'DC', 2000, 3000, 1000, 3000);
