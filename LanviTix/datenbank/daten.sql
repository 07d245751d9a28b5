-- Grunddaten der Startdatenbank, die das Programm beim Start und in den Dialogen erwartet.

-- Etikettenformat (Etiketten-Editor, fillEtikettenEditor zeigt die Formate der VK).
INSERT INTO etiketten (etikettenid, sort, wk, name, filename, top, left, width, height, hbetween, vbetween,
    kortop, korleft, korwidth, korheight, korhbetween, korvbetween, cols, rows, orientation)
VALUES (1, 1, 'VK', 'Standard', '', 10, 10, 63.5, 38.1, 2.5, 0, 0, 0, 0, 0, 0, 0, 3, 7, 'Hochformat');

-- Turnierauswahl (cbTurnierAuswahl, nach datum absteigend, daher ein datum über jedem Turnierdatum, das
-- aber kein Tagesdatum ist, denn das Alter zählt nach dem Jahr des Turniers): Eintrag 0 ist "kein Turnier" (turnierId 1,
-- dessen Altersklassen für alle Turniere gelten), Eintrag 1 öffnet "Neues Turnier"; echte Turniere ab Id 3.
-- Turnierart 3 wie jedes gespeicherte Turnier (saveNewTurnierAllowed liest das letzte dieser Art).
INSERT INTO turnier (turnierid, veranstalterid, turnierartid, bezeichnung, datum, printed)
VALUES (1, 0, 3, '', '9999', 0), (2, 0, 3, 'Neues Turnier', '9998', 0);

-- Grundgebühren (Turnier 0): werden beim Anlegen eines Turniers übernommen (rbTeamErmaessigt_Click,
-- TeamEdit_Shown) und von setStartgebuehr gelesen, wenn das Turnier keine eigenen hat.
INSERT INTO gebuehr (turnierid, disziplin, standard, ermaessigt) VALUES
    (0, 'VK1', 10, 8), (0, 'VK2', 10, 8), (0, 'VK3', 10, 8), (0, 'Sprint Vierkampf', 10, 8),
    (0, 'P/VK1', 10, 8), (0, 'P/VK2', 10, 8), (0, 'P/VK3', 10, 8),
    (0, 'DK1', 10, 8), (0, 'DK2', 10, 8), (0, 'DK3', 10, 8), (0, 'P/DK1', 10, 8), (0, 'P/DK2', 10, 8), (0, 'P/DK3', 10, 8),
    (0, 'Vorprüfung Teil A', 10, 8), (0, 'Vorprüfung Teil B', 10, 8), (0, 'Hindernislauf', 10, 8), (0, 'KO-Cup', 10, 8),
    (0, 'CSC', 15, 12), (0, 'Shorty', 15, 12),
    (0, 'CaniCross', 10, 8), (0, 'BikeJöring', 10, 8), (0, 'DogScooter', 10, 8),
    (0, 'Geländelauf 1 km', 8, 6), (0, 'Geländelauf 2 km', 8, 6), (0, 'Geländelauf 5 km', 8, 6),
    (0, 'Camping Mobil', 10, 10), (0, 'Camping Zelt', 5, 5), (0, 'Sonstiges', 2, 2);

-- Altersklassen (Turnier 1): je Alter (jahre) eine Zeile, die Beschreibung als "Name  (Bereich)".
INSERT INTO ak (akid, turnierId, jahre, altersklasse, beschreibung)
WITH RECURSIVE a(j) AS (SELECT 1 UNION ALL SELECT j + 1 FROM a WHERE j < 99)
SELECT 100 + j, 1, j,
       CASE WHEN j <= 18 THEN 1 WHEN j <= 29 THEN 2 WHEN j <= 39 THEN 3 WHEN j <= 49 THEN 4 WHEN j <= 59 THEN 5 ELSE 6 END,
       CASE WHEN j <= 18 THEN 'Jugend  (bis 18)' WHEN j <= 29 THEN 'Aktive  (19-29)' WHEN j <= 39 THEN 'AK 30  (30-39)'
            WHEN j <= 49 THEN 'AK 40  (40-49)' WHEN j <= 59 THEN 'AK 50  (50-59)' ELSE 'AK 60  (ab 60)' END
FROM a;

-- Disziplinen (wk_desc): je Wettkampf eine Kopfzeile (partof 0, ihr Name steht in den Druckoptionen) und
-- darunter die Teile mit demselben Kurznamen, die die Wettkampfauswahl (cbWkDisziplin) zeigt. Die Handler
-- erkennen die Teile am Text ("VK 1", "Sprint VK", "- Slalom", "Cross Kurz", "Geländelauf 2", ...).
INSERT INTO wk_desc (id, shortname, longname, partof) VALUES
    (1, 'vk1', 'Vierkampf 1', 0), (2, 'vk1', 'VK 1 - Hürdenlauf', 1), (3, 'vk1', 'VK 1 - Slalom', 1),
    (4, 'vk1', 'VK 1 - Hindernislauf', 1), (5, 'vk1', 'VK 1 - Gehorsam', 1),
    (6, 'vk2', 'Vierkampf 2', 0), (7, 'vk2', 'VK 2 - Hürdenlauf', 6), (8, 'vk2', 'VK 2 - Slalom', 6),
    (9, 'vk2', 'VK 2 - Hindernislauf', 6), (10, 'vk2', 'VK 2 - Gehorsam', 6),
    (11, 'vk3', 'Vierkampf 3', 0), (12, 'vk3', 'VK 3 - Hürdenlauf', 11), (13, 'vk3', 'VK 3 - Slalom', 11),
    (14, 'vk3', 'VK 3 - Hindernislauf', 11), (15, 'vk3', 'VK 3 - Gehorsam', 11),
    (16, 'svk', 'Sprint Vierkampf', 0), (17, 'svk', 'Sprint VK - Hürdenlauf', 16), (18, 'svk', 'Sprint VK - Slalom', 16),
    (19, 'svk', 'Sprint VK - Hindernislauf', 16), (20, 'svk', 'Sprint VK - CaniCross', 16),
    (21, 'dk1', 'Dreikampf 1', 0), (22, 'dk1', 'DK 1 - Hürdenlauf', 21), (23, 'dk1', 'DK 1 - Slalom', 21), (24, 'dk1', 'DK 1 - Hindernislauf', 21),
    (25, 'dk2', 'Dreikampf 2', 0), (26, 'dk2', 'DK 2 - Hürdenlauf', 25), (27, 'dk2', 'DK 2 - Slalom', 25), (28, 'dk2', 'DK 2 - Hindernislauf', 25),
    (29, 'dk3', 'Dreikampf 3', 0), (30, 'dk3', 'DK 3 - Hürdenlauf', 29), (31, 'dk3', 'DK 3 - Slalom', 29), (32, 'dk3', 'DK 3 - Hindernislauf', 29),
    (33, 'gl1', 'Geländelauf 1km', 0), (34, 'gl1', 'Geländelauf 1km', 33),
    (35, 'gl2', 'Geländelauf 2km', 0), (36, 'gl2', 'Geländelauf 2km', 35),
    (37, 'gl5', 'Geländelauf 5km', 0), (38, 'gl5', 'Geländelauf 5km', 37),
    (39, 'ccs', 'CaniCross Sprint', 0), (40, 'ccs', 'CaniCross Sprint', 39),
    (41, 'cck', 'CaniCross Kurz', 0), (42, 'cck', 'CaniCross Kurz', 41),
    (43, 'ccl', 'CaniCross Lang', 0), (44, 'ccl', 'CaniCross Lang', 43),
    (45, 'bjs', 'BikeJöring Sprint', 0), (46, 'bjs', 'BikeJöring Sprint', 45),
    (47, 'bjk', 'BikeJöring Kurz', 0), (48, 'bjk', 'BikeJöring Kurz', 47),
    (49, 'bjl', 'BikeJöring Lang', 0), (50, 'bjl', 'BikeJöring Lang', 49),
    (51, 'dss', 'DogScooter Sprint', 0), (52, 'dss', 'DogScooter Sprint', 51),
    (53, 'dsk', 'DogScooter Kurz', 0), (54, 'dsk', 'DogScooter Kurz', 53),
    (55, 'dsl', 'DogScooter Lang', 0), (56, 'dsl', 'DogScooter Lang', 55),
    (57, 'csc', 'Combinations-Speed-Cup', 0), (58, 'csc', 'Combinations-Speed-Cup', 57),
    (59, 'shy', 'Shorty', 0), (60, 'shy', 'Shorty', 59),
    (61, 'hl', 'Hindernislauf', 0), (62, 'hl', 'Hindernislauf', 61);

-- Gehorsamsübungen je Vierkampf (VK-Gehorsam: Höchstpunkte und Bezeichnung der vier Übungen).
INSERT INTO gehorsam (gehorsamid, vkId, desc1, desc2, desc3, desc4, punkte1, punkte2, punkte3, punkte4) VALUES
    (1, 1, 'Leinenführigkeit', 'Freifolge', 'Sitz', 'Ablegen', 15, 15, 15, 15),
    (2, 2, 'Freifolge', 'Sitz', 'Ablegen', 'Steh', 15, 15, 15, 15),
    (3, 3, 'Freifolge', 'Sitz', 'Ablegen', 'Steh', 15, 15, 15, 15);
