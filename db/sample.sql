-- Sample data for the start and the tests; dates are relative to the day it is loaded.
INSERT INTO `group` (id, name, person_count) VALUES (1, 'Sunrise', 3), (2, 'Riverside', 2), (3, 'Hilltop', 2), (4, 'Lakeside', 1);

-- square.png is 240x240, wide.png 320x240, small.png 100x80 (stubs/DataService/photos); Heidi is alone in her team.
INSERT INTO customer (id, name, group_id, photo, total_step_count) VALUES
  (1, 'Alice', 1, 'square.png', 52000), (2, 'Bob', 1, 'square.png', 61000), (3, 'Carol', 1, 'wide.png', 47000),
  (4, 'Dave', 2, 'wide.png', 70000), (5, 'Erin', 2, 'small.png', 66000),
  (6, 'Frank', 3, 'square.png', 30000), (7, 'Grace', 3, 'wide.png', 36000),
  (8, 'Heidi', 4, 'square.png', 20000);

INSERT INTO map (id) VALUES (1), (2);
INSERT INTO map_points (map_id, point_name, distance) VALUES
  (1, 'Gate', 0), (1, 'Bridge', 3000), (1, 'Tower', 6000), (1, 'Pagoda', 9000), (1, 'Lake', 12000);

INSERT INTO `match` (id, name, map_id, start_date, end_date, match_status) VALUES
  (1, 'LakeWalk', 1, CURDATE() - INTERVAL 10 DAY, CURDATE() + INTERVAL 12 DAY, 1),
  (2, 'CityWalk', 2, CURDATE() + INTERVAL 20 DAY, CURDATE() + INTERVAL 40 DAY, 0),
  (3, 'HillWalk', 2, CURDATE() - INTERVAL 40 DAY, CURDATE() - INTERVAL 20 DAY, 2),
  (5, 'ParkWalk', 1, CURDATE() - INTERVAL 2 DAY, CURDATE() + INTERVAL 5 DAY, 1);

-- Sunrise and Riverside are nearest Bridge, Hilltop nearest Pagoda; Lakeside nearest Tower in ParkWalk.
INSERT INTO groupmatch (group_id, match_id, group_step_distance) VALUES
  (1, 1, 2900), (2, 1, 3100), (3, 1, 9100), (1, 2, 0), (2, 2, 0), (4, 3, 0), (4, 5, 6100);

-- Thirty days ending today for Alice and Bob; Alice has no record three days ago.
INSERT INTO step_record (customer_id, step_date, step_count, distance)
  SELECT c.id, CURDATE() - INTERVAL s.seq DAY, 4000 + (s.seq * 731 + c.id * 97) % 6000,
         (4000 + (s.seq * 731 + c.id * 97) % 6000) * 7 DIV 10
  FROM seq_0_to_29 AS s JOIN customer AS c ON c.id IN (1, 2)
  WHERE NOT (c.id = 1 AND s.seq = 3);
