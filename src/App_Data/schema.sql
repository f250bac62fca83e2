CREATE TABLE Users (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, UserName TEXT, Password TEXT, Email TEXT, status INTEGER);
CREATE TABLE Items (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Price INTEGER, Type INTEGER, Picture TEXT);
CREATE TABLE FeedBacks (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Comment TEXT);
INSERT INTO Users (Name, UserName, Password, Email, status) VALUES ('Admin', 'admin', 'admin', 'admin@localhost', 1);
