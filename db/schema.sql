-- Schema of the message log that SMS.Save() writes through HD_sp_SMS_AddNew (MariaDB).
-- Safe to run again: the table is kept and the procedure replaced.
CREATE TABLE IF NOT EXISTS HD_SMS (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Point TEXT,
    SendTime TEXT,
    Content TEXT,
    Sender TEXT,
    BanHao TEXT,
    XuHao TEXT,
    Receiver TEXT
) DEFAULT CHARSET = utf8mb4;

CREATE OR REPLACE PROCEDURE HD_sp_SMS_AddNew(
    IN p_Point TEXT,
    IN p_SendTime TEXT,
    IN p_Content TEXT,
    IN p_Sender TEXT,
    IN p_BanHao TEXT,
    IN p_XuHao TEXT,
    IN p_Receiver TEXT)
    INSERT INTO HD_SMS (Point, SendTime, Content, Sender, BanHao, XuHao, Receiver)
    VALUES (p_Point, p_SendTime, p_Content, p_Sender, p_BanHao, p_XuHao, p_Receiver);
