-- The tables and columns that the scripts' SQL names, plus the daily step records that Test reads.
CREATE TABLE `group` (
  id INT PRIMARY KEY,
  name VARCHAR(64) NOT NULL,
  person_count INT NOT NULL DEFAULT 0
);

CREATE TABLE customer (
  id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(64) NOT NULL,
  group_id INT,
  photo VARCHAR(128),
  total_step_count INT NOT NULL DEFAULT 0
);

CREATE TABLE map (
  id INT PRIMARY KEY
);

CREATE TABLE map_points (
  id INT AUTO_INCREMENT PRIMARY KEY,
  map_id INT NOT NULL,
  point_name VARCHAR(64) NOT NULL,
  distance INT NOT NULL
);

CREATE TABLE `match` (
  id INT PRIMARY KEY,
  name VARCHAR(64) NOT NULL,
  map_id INT NOT NULL,
  start_date DATE NOT NULL,
  end_date DATE NOT NULL,
  match_status INT NOT NULL DEFAULT 0
);

CREATE TABLE groupmatch (
  id INT AUTO_INCREMENT PRIMARY KEY,
  group_id INT NOT NULL,
  match_id INT NOT NULL,
  group_step_distance INT NOT NULL DEFAULT 0
);

CREATE TABLE step_record (
  id INT AUTO_INCREMENT PRIMARY KEY,
  customer_id INT NOT NULL,
  step_date DATE NOT NULL,
  step_count INT NOT NULL DEFAULT 0,
  distance INT NOT NULL DEFAULT 0
);
