-- configdada.mdb 的表结构：数据库文件不存在时按此创建
create table WebUrl (
  wID integer primary key autoincrement,
  wName varchar(255),
  wValues varchar(255),
  wJkTime integer default 60,
  wstat integer default 1,
  wTel varchar(255) default ''
);
create table JC_LOG (
  L_ID integer primary key autoincrement,
  L_Type varchar(50),
  L_Content varchar(255),
  L_Level integer,
  L_Time datetime
);
