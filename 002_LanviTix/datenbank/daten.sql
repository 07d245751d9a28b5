-- Grunddaten der Startdatenbank, die das Programm beim Start und in den Dialogen erwartet.

-- Etikettenformat (Etiketten-Editor, fillEtikettenEditor zeigt die Formate der VK).
INSERT INTO etiketten (etikettenid, sort, wk, name, filename, top, left, width, height, hbetween, vbetween,
    kortop, korleft, korwidth, korheight, korhbetween, korvbetween, cols, rows, orientation)
VALUES (1, 1, 'VK', 'Standard', '', 10, 10, 63.5, 38.1, 2.5, 0, 0, 0, 0, 0, 0, 0, 3, 7, 'Hochformat');

-- Turnierauswahl (cbTurnierAuswahl, nach datum absteigend, daher ein datum über jedem Turnierdatum, das
-- aber kein Tagesdatum ist, denn das Alter zählt nach dem Jahr des Turniers): Eintrag 0 ist "kein Turnier" (turnierId 1,
-- dessen Altersklassen für alle Turniere gelten), Eintrag 1 öffnet "Neues Turnier"; echte Turniere ab Id 3.
INSERT INTO turnier (turnierid, veranstalterid, turnierartid, bezeichnung, datum, printed)
VALUES (1, 0, 0, '', '9999', 0), (2, 0, 0, 'Neues Turnier', '9998', 0);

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
